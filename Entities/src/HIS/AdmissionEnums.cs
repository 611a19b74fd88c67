/*
 * Admission enums: outpatient or inpatient admission, two external organization categories,
 * whether the doctor has visited, and how a patient left.
 */
using Entities.BaseEntities;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Dynamic;

namespace Entities.HIS;
public enum AdmitFloppyType
{
    [Display(Name = "سرپایی")]
    OutPatient = 0,
    [Display(Name = "بستری")]
    InPatient = 1,
}

public enum FloppyType
{
    [Display(Name = "مسلح")]
    Army = 0,
    [Display(Name = "نفت")]
    Naft = 1,
}

public enum DoctorVisitType
{
    [Display(Name = "ویزیت نشده")]
    UnVisited = 0,
    [Display(Name = "ویزیت")]
    Visited = 1,
}

/// <summary>
/// Bedriden = 0 means not yet discharged and is the default. Discharge = 100 is labelled "discharge
/// with any status", a filter value outside 0–8.
/// </summary>
public enum DischargeType
{
    [Display(Name = "ترخیص نشده")]
    Bedriden = 0,
    [Display(Name = "بهبودی کامل")]
    Recovered = 1,
    [Display(Name = "بهبودی نسبی")]
    Relative = 2,
    [Display(Name = "ترخیص با میل شخصی")]
    OwnRequest = 3,
    [Display(Name = "فوت")]
    Death = 4,
    [Display(Name = "پیگیری درمان ")]
    FollowUP = 5,
    [Display(Name = "انتقال به مرکز دیگر")]
    Referrall = 6,
    [Display(Name = "فرار")]
    Escape = 7,
    [Display(Name = "ارجاع برای اهدای عضو")]
    ReferralDonation = 8,
    [Display(Name = "[  ترخیص با هر وضعیتی  ]")]
    Discharge = 100
}

/// <summary>
/// Numbered differently from AdmitFloppyType: InPatient is 1 in both, but OutPatient is 0 there and
/// 2 here, and 0 here means all cases.
/// </summary>
public enum ReferredType
{
    [Display(Name = "همه موارد")]
    All = 0,
    [Display(Name = "بستری")]
    InPatient = 1,
    [Display(Name = "سرپایی")]
    OutPatient = 2,
    [Display(Name = "تحت نظر")]
    UnderCare = 3,
}
