/*
 * Account and insurance enums: account progress, balance kind, quota period, insurer codes and
 * kinds, the insurance web service used, and the insurer codes sent to one of those services.
 * Several enums mix real states with filter values such as AccountStatusType.None. The Display
 * labels are what users see, so check values and labels rather than relying on member names.
 */
using Entities.BaseEntities;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Entities.HIS;
public enum AccountStatusType
{
    [Display(Name = "باز")]
    Open = 0,
    [Display(Name = "در انتظار تکمیل")]
    InProgress = 1,
    [Display(Name = "تکمیل")]
    Complete = 2,
    /// <summary>
    /// None (5) is labelled "all cases" and is a filter choice, not a state an account reaches; it
    /// sits apart from 0–2.
    /// </summary>
    [Display(Name = "همه موارد")]
    None = 5
}

public enum BillingType
{
    [Display(Name = "مانده صفر")]
    Zero = 0,
    [Display(Name = "بدهکار")]
    Debtor = 1,
    [Display(Name = "بستانکار")]
    Creditor = 2,
    /// <summary>
    /// 3 has no member, so Cleared is 4 and a cast from 3 gives an unnamed value.
    /// </summary>
    [Display(Name = "تسویه")]
    Cleared = 4,
}

/// <summary>
/// Monthly is 0, and each quarter's value equals its number in the Display label; for example, Fall
/// (3) is labelled the third quarter.
/// </summary>
public enum QuotaType
{
    [Display(Name = "ماهانه")]
    Monthly = 0,
    [Display(Name = "سه ماهه اول")]
    Spring = 1,
    [Display(Name = "سه ماهه دوم")]
    Summer = 2,
    [Display(Name = "سه ماهه سوم")]
    Fall = 3,
    [Display(Name = "سه ماهه چهارم")]
    Winter = 4,
}

/// <summary>
/// Members are stored as 103, 104 and 105. Their Display labels name three different insurers
/// rather than primary or secondary roles, so go by value and label, not by member name.
/// </summary>
public enum InsurerCodeType
{
    [Display(Name = "تامین اجتماعی")]
    Both = 103,
    [Display(Name = "نیروهای مسلح")]
    Primary = 104,
    [Display(Name = "خدمات درمانی")]
    Secondary = 105,
}
public enum InsurerType
{
    [Display(Name = "پایه و مکمل")]
    Both = 0,
    [Display(Name = "پایه")]
    Primary = 1,
    [Display(Name = "مکمل")]
    Secondary = 2,
    [Display(Name = "حمایتی")]
    Charity = 3,
    [Display(Name = "تعرفه تامین اجتماعی")]
    SocialInsurerPrice = 4,
    [Display(Name = "بدون بیمه")]
    NoneInsurer = 5,
}

/// <summary>
/// Values do not follow declaration order: the API variant is 11, declared right after 1. The
/// members at 5 and 6 are labelled inactive but remain valid values.
/// </summary>
public enum InsuranceWebServiceType
{
    [Display(Name = "--")]
    None = 0,
    [Display(Name = "رسا - WSDL")]
    Rasa = 1,
    [Display(Name = "رسا - Api")]
    RasaApi = 11,
    [Display(Name = "تامین اجتماعی")]
    Tamin = 2,
    [Display(Name = "سلامت")]
    Ihio = 3,
    [Display(Name = "بانک ملی")]
    Jafam = 4,
    [Display(Name = "نفت - غیرفعال")]
    Naft = 5,
    [Display(Name = "مسلح - غیرفعال")]
    Army = 6,
    [Display(Name = "آسان بیمه")]
    AsanbimeService = 7,
}

/// <summary>
/// None = 0 is the unselected default, and the insurer codes run without gaps from 1 to 25.
/// </summary>
public enum RasaApiInsuranceCode
{
    [Display(Name = " --- ")]
    None = 0,
    [Display(Name = "آرمان")]
    ARMAN = 1,
    [Display(Name = "آسیا")]
    ASIA = 2,
    [Display(Name = "آتیه سازان")]
    ATIE_SAZAN_HAFEZ = 3,
    [Display(Name = "صدا و سیما")]
    BEHDASHTSEDAVASIMA = 4,
    [Display(Name = "بانک مرکزی")]
    CENTRALBANKOFIRAN = 5,
    [Display(Name = "تسهیل گری درمان دمیس")]
    DARMANDEMIS = 6,
    [Display(Name = "دی")]
    DAY = 7,
    [Display(Name = "دمیس ")]
    DEMIS = 8,
    [Display(Name = "آهن و فولاد گل گهر")]
    GOL_GOHAR = 9,
    [Display(Name = "ایران")]
    IRAN = 10,
    [Display(Name = "کارآفرین")]
    KAR_AFARIN = 11,
    [Display(Name = "خیریه ای ال اس")]
    KHEIRIEALS = 12,
    [Display(Name = "خیریه امداد گران عاشورایی")]
    KHEIRIEASHORA = 13,
    [Display(Name = "کمیته امداد امام خمینی")]
    KOMITEEMDADEMAM = 14,
    [Display(Name = "مس ایران")]
    MESIRAN = 15,
    [Display(Name = "بیمه ایران - معین")]
    MOIEN = 16,
    [Display(Name = "نگین گهر زمین")]
    NASR = 17,
    [Display(Name = "خدمات درمان نیروهای مسلح")]
    NIROOHAIEMOSALAH = 18,
    [Display(Name = "امید")]
    OMID = 19,
    [Display(Name = "رازی")]
    RAZI = 20,
    [Display(Name = "سرمد")]
    SARMAD = 21,
    [Display(Name = "شهرداری")]
    SHAHRDARI = 22,
    [Display(Name = "تجارت نو")]
    TEJARAT_NO = 23,
    [Display(Name = " البرز ")]
    ALBORZ = 24,
    [Display(Name = "معدنی و صنعتی گل گهر")]
    GOHAR_MINING_INDUS = 25,
}
