/*
 * Describes one admission's letter and referral details, such as dates, session count, signer,
 * letter number, transport mileage and patient contact data, for display and data entry. Almost
 * every property carries an unconditional JsonIgnore, which drops it from System.Text.Json output
 * and input alike, so the JsonPropertyName on those members has no effect. Only Row, Image, CarId,
 * FullName and Description reach JSON, the last two skipped when null. Most dates exist twice, as
 * a DateTime and as a Persian string, with no conversion inside the class.
 */
using Entities.HIS;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Http;
using Entities.LocationsEntities;

namespace ViewModels.HIS;

public class AdmissionInfoViewModel
{
    /// <summary>
    /// The ignore wins over the property name, so GuidClient never appears in JSON and has to be
    /// set in code or by non-JSON binding.
    /// </summary>
    [JsonIgnore]
    [JsonPropertyName("GuidClient")]
    public string GuidClient { get; set; }

    /// <summary>
    /// Both ids stay out of JSON, so a JSON body can neither read nor supply them.
    /// </summary>
    [Display(Name = "شناسه پذیرش")]
    [JsonPropertyName("InfoId")]
    [JsonIgnore]
    public long AdmissionInfoId { get; set; }
    [JsonIgnore]
    public long AdmissionId { get; set; }
    /// <summary>
    /// One of the few serialized members; its JSON key is a Persian label rather than Row, so
    /// readers of the JSON must match that key.
    /// </summary>
    [JsonPropertyName("ردیف")]
    public int Row { get; set; }
    [Display(Name = " نام گیرنده / نامه معرفینامه")]
    [JsonPropertyName("نام گیرنده")]
    [JsonIgnore]
    public string Recepiant { get; set; }

    [Display(Name = "تاریخ شروع")]
    [JsonIgnore]
    public DateTime InfoStartDate { get; set; }

    /// <summary>
    /// Text form of InfoStartDate; nothing here keeps the two in step, so code that sets one must
    /// set the other when both are shown.
    /// </summary>
    [Display(Name = "تاریخ شروع")]
    [JsonPropertyName("تاریخ شروع")]

    [JsonIgnore]
    public string PersianInfoStartDate { get; set; }

    [Display(Name = "تاریخ پایان")]
    [JsonIgnore]
    public DateTime InfoEndDate { get; set; }

    [Display(Name = "تاریخ پایان")]
    [JsonPropertyName("تاریخ پایان")]

    [JsonIgnore]
    public string PersianInfoEndDate { get; set; }

    /// <summary>
    /// Nullable, so a missing start or end time stays null, unlike the non-nullable dates, which
    /// hold DateTime.MinValue when unset.
    /// </summary>
    [Display(Name = "ساعت شروع")]
    [JsonIgnore]

    public TimeSpan? InfoStartTime { get; set; }

    [Display(Name = "ساعت پایان")]
    [JsonIgnore]
    public TimeSpan? InfoEndTime { get; set; }

    /// <summary>
    /// The session count is held as text, not as a number.
    /// </summary>
    [Display(Name = "تعداد جلسه")]
    [JsonPropertyName("تعداد جلسه")]
    [JsonIgnore]

    public string SessionQty { get; set; }

    [Display(Name = "نیاز به مراجعه بعد")]
    [JsonIgnore]
    public bool HasNeedNextVisit { get; set; }

    /// <summary>
    /// Non-nullable, so it holds DateTime.MinValue when no date is set; read it together with
    /// HasNeedNextVisit.
    /// </summary>
    [Display(Name = "تاریخ مراجعه بعد")]
    [JsonIgnore]
    public DateTime NextVisitDate { get; set; }

    [Display(Name = "تاریخ مراجعه بعد")]
    [JsonPropertyName("تاریخ مراجعه بعدی")]
    [JsonIgnore]
    public string? PersianNextVisitDate { get; set; }

    [Display(Name = "عنوان نامه")]
    [JsonPropertyName("عنوان نامه")]
    [JsonIgnore]

    public string Title { get; set; }
    [Display(Name = "امضا کننده")]
    [JsonPropertyName("امضا کننده")]
    [JsonIgnore]
    public string LetterSigner { get; set; }

    [Display(Name = "عنوان امضا")]
    [JsonPropertyName("عنوان امضا")]
    [JsonIgnore]
    public string SignerTitle { get; set; }

    [Display(Name = "شماره نامه")]
    [JsonPropertyName("شماره نامه")]
    [JsonIgnore]

    public string LetterNo { get; set; }

    [Display(Name = "تاریخ نامه")]
    [JsonIgnore]
    public DateTime LetterDate { get; set; }

    [Display(Name = "تاریخ نامه")]
    [JsonPropertyName("تاریخ نامه")]
    [JsonIgnore]
    public string PersianLetterDate { get; set; }

    /// <summary>
    /// Unlike the start, end, next-visit and letter dates, CompleteDate is nullable and can be left
    /// null.
    /// </summary>
    [Display(Name = "تاریخ تکمیل")]
    [JsonIgnore]
    public DateTime? CompleteDate { get; set; }

    [Display(Name = "تاریخ تکمیل")]
    [JsonPropertyName("تاریخ تکمیل")]
    [JsonIgnore]
    public string PersianCompleteDate { get; set; }

    [Display(Name = "وضعیت پرونده تکمیل")]
    [JsonPropertyName("وضعیت پرونده")]
    [JsonIgnore]
    public bool IsComplete { get; set; }

    [Display(Name = "ش.معرفینامه")]
    [JsonPropertyName("شماره معرفینامه")]
    [JsonIgnore]
    public string BonyadCertNo { get; set; }

    [Display(Name = "توضیحات تکمیلی")]
    [JsonIgnore]

    public string AdmissionInfoDescription { get; set; }


    /// <summary>
    /// WhenWritingNull only skips this member on output when it is null; a non-null name is written
    /// under the key FullName, and reading it back is not blocked.
    /// </summary>
    [Display(Name = "نام بیمار")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string FullName { get; set; }

    [Display(Name = "محل اعزام")]
    [JsonIgnore]
    public int? JanbazOfficeID { get; set; }
    [Display(Name = "% جانبازی")]
    [JsonIgnore]
    public int? JanbazPercent { get; set; }
    [Display(Name = "کد جانبازی")]
    [JsonIgnore]
    public string JanbazCode { get; set; }
    [Display(Name = "آخرین مراجعه بیمار")]
    [JsonIgnore]
    public string LastAdmissionVisitDate { get; set; }

    [Display(Name = "محل اعزام")]
    [JsonPropertyName("محل اعزام")]
    [JsonIgnore]
    public string JanbazOfficeName { get; set; }
    [Display(Name = "LocationReceptionType")]
    [JsonPropertyName("LocationReceptionType")]
    [JsonIgnore]
    public LocationReceptionType LocationReceptionType { get; set; }


    [Display(Name = "محل انجام خدمات")]
    [JsonPropertyName("محل خدمات")]
    [JsonIgnore]
    public string PlaceOfServices { get; set; }

    [Display(Name = "تلفن منزل")]
    [JsonPropertyName("تلفن منزل")]
    [JsonIgnore]
    public string HomeTel { get; set; }

    [Display(Name = "استان")]
    [JsonPropertyName("ProvinceId")]
    [JsonIgnore]
    public int? ProvinceId { get; set; }

    [Display(Name = "شهر")]
    [JsonPropertyName("CityId")]
    [JsonIgnore]
    public int? CityId { get; set; }

    [Display(Name = "ماموریت")]
    [JsonPropertyName("ماموریت")]
    [JsonIgnore]
    public int MissionQty { get; set; }

    /// <summary>
    /// Whole-number kilometre readings that default to 0 when unset.
    /// </summary>
    [Display(Name = "کیلومتر رفت")]
    [JsonPropertyName("کیلومتر رفت")]
    [JsonIgnore]
    public int StartKM { get; set; }

    [Display(Name = "کیلومتر برگشت")]
    [JsonPropertyName("کیلومتر برگشت")]
    [JsonIgnore]
    public int EndKM { get; set; }

    [Display(Name = "مبدا")]
    [JsonPropertyName("مبدا")]
    [JsonIgnore]
    public string StartPoint { get; set; }

    [Display(Name = "مقصد")]
    [JsonPropertyName("مقصد")]
    [JsonIgnore]
    public string EndPoint { get; set; }

    /// <summary>
    /// With no JSON attributes, Image is written and read under its own name.
    /// </summary>
    public string Image { get; set; }


    /// <summary>
    /// Serialized under its own name, and stays null when no car type is chosen.
    /// </summary>
    [Display(Name = "نوع خودرو")]
    public int? CarId { get; set; }

    /// <summary>
    /// Written under the Persian key shown, and left out of output when null.
    /// </summary>
    [Display(Name = "توضیحات")]
    [JsonPropertyName("توضیحات بیمار")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string Description { get; set; }

}
