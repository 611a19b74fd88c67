/*
 * Holds the input for a paraclinic service admission: patient, visit location, basic and
 * supplementary insurer, one or more services with a quantity, and new-patient details in the
 * region below. Validation comes from DataAnnotations and serialization from System.Text.Json,
 * where some members take Persian keys and others are left out of JSON.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Common.Attributes;
using Entities.Person;

namespace ViewModels.HIS;

public class ParaClinicAdmissionViewmodel
{
    [Display(Name = "کد بیمار")]
    [Required(ErrorMessage = "بیمار شناسایی نشد")]
    [Range(1 , 2147483647 , ErrorMessage = "کد ملی + Enter")]
    [JsonPropertyName("شناسه بیمار")]
    public int PatientId { get; set; }


    [Display(Name = "کد ملی")]
    [JsonPropertyName("کد ملی")]
    [NationalCode]
    [Required(ErrorMessage = "کد ملی را بدون خط و فاصله وارد نمایید")]
    public string NationalCode { get; set; }





    [Display(Name = "نام بیمار")]
    [JsonPropertyName("نام بیمار")]
    public string FullName { get; set; }





    [Display(Name = "مکان مراجعه")]
    [JsonPropertyName("LocationId")]
    public int LocationId { get; set; }


    /// <summary>
    /// Required cannot fail on a non-nullable int and there is no Range, so the default 0 passes;
    /// with no JsonPropertyName both insurer ids serialize under their property names.
    /// </summary>
    [Display(Name = "بیمه پایه")]
    [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
    public int InsurerID { get; set; } = 0;
    [Display(Name = "بیمه مکمل")]
    [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
    public int InsurerID2 { get; set; } = 0;




    [Display(Name = "سقف بیمه مکمل")]
    [JsonIgnore]
    public decimal? MaxCreditInsurer2 { get; set; }

    /// <summary>
    /// Only the single service id is bound to JSON key "MSID". The MSID list property is bound to
    /// its own key, so the two do not clash in serialization.
    /// </summary>
    [Display(Name = "نام خدمت")]
    [JsonPropertyName("MSID")]
    [Required(ErrorMessage = "خدمت را انتخاب نمایید")]
    [Range(1 , long.MaxValue)]
    public long MasterServiceId { get; set; }

    /// <summary>
    /// The list has no validation and stays null unless set.
    /// </summary>
    [JsonPropertyName("MSIDList")]
    public List<long> MSID { get; set; }

    /// <summary>
    /// The lower bound of 1 rejects the default quantity of 0.
    /// </summary>
    [Display(Name = "تعداد")]
    [JsonPropertyName("تعداد")]
    [Required(ErrorMessage = "تعداد ؟")]
    [Range(1 , int.MaxValue)]
    public decimal Qty { get; set; }





    #region new


    [Display(Name = "نام")]
    [JsonPropertyName("نام")]
    [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
    [MinLength(2)]
    [MaxLength(50)]
    public string FirstName { get; set; }
    [Display(Name = "نام خانوادگی")]
    [JsonPropertyName("نام خانوادگی")]
    [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
    [MinLength(2)]
    [MaxLength(50)]
    public string LastName { get; set; }


    /// <summary>
    /// A null phone number is left out of serialized output instead of written as null, while
    /// Required still rejects null during validation.
    /// </summary>
    [Display(Name = "تلفن همراه")]
    [JsonPropertyName("تلفن همراه")]
    [PhoneNumberValidation]
    [Required(ErrorMessage = "وارد کردن {0} الزامی است")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string PhoneNumber { get; set; }
    

    /// <summary>
    /// Gender is never read from or written to JSON, so a deserialized model keeps the enum's zero
    /// value; Required cannot fail on this value type.
    /// </summary>
    [Display(Name = "جنسیت")]
    [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
    [JsonIgnore]
    public GenderType Gender { get; set; }

    [Display(Name = "نسبت")]
    [JsonPropertyName("نسبت")]
    public int FamilyRelationId { get; set; }


    #endregion
}
