/*
 * Stores an insurance inquiry result tied to one admission. It holds policy, contract and coverage
 * data together with the insured person's name, birth date, national code, father's name, phone
 * and image. Data-annotation attributes drive validation, and EF Core maps every property except
 * Error.
 */
using Common.Attributes;
using Entities.BaseEntities;
using System.ComponentModel.DataAnnotations;

namespace Entities.HIS;
public class WebServiceInsurance2Response : BaseEntity
{
    public long Id { get; set; }
    public string? EconomicCode { get; set; }
    public string? TerminologyCode { get; set; }

    [Display(Name = "کد ملی بیمه شده اصلی")]
    public string? MainInsuredNationalCode { get; set; }

    [Display(Name = "نام شرکت بیمه گر")]
    public string? InsurerCompanyName { get; set; }

    [Display(Name = "شماره بیمه نامه")]
    public string? PolicyNumber { get; set; }

    [Display(Name = "تاریخ شروع پوشش")]
    public DateTime? PolicyStartDate { get; set; }

    [Display(Name = "تاریخ پایان پوشش")]
    public DateTime? PolicyEndDate { get; set; }

    [Display(Name = "شماره قراداد")]
    public string? ContractNumber { get; set; }

    [Display(Name = "وضعیت قراداد")]
    public string? ContractStatus { get; set; }

    [Display(Name = "بیمه گر پایه")]
    public string? FirstInsuranceCompany { get; set; }

    [Display(Name = "نام تعهد")]
    public string? CoverageName { get; set; }

    [Display(Name = "باقیمانده سقف")]
    public long CoverageRemainedAmount { get; set; }

    [Display(Name = "درصد فرانشیز")]
    public int FranchisePercent { get; set; }
    public string? FirstName { get; set; }
    /// <summary>
    /// Required messages format {0} with the Display name, so an empty LastName yields the message
    /// with {0} replaced by that name. MinLength(2) rejects a one-letter value.
    /// </summary>
    [Display(Name = "نام خانوادگی")]
    [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
    [MinLength(2), MaxLength(50)]
    public string LastName { get; set; }

    /// <summary>
    /// BirthDate is nullable in type, but Required still fails validation when it is null.
    /// </summary>
    [Display(Name = "تاریخ تولد")]
    [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
    public DateTime? BirthDate { get; set; }

    /// <summary>
    /// MinLength(10) and MaxLength(10) together demand exactly 10 characters, so a 9- or
    /// 11-character code fails. ConcurrencyCheck makes EF Core compare the original value on update
    /// and throw DbUpdateConcurrencyException if it changed in the meantime.
    /// </summary>
    [Display(Name = "کد ملی")]
    [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
    [MinLength(10), MaxLength(10), NationalCode]
    [ConcurrencyCheck]
    public string NationalCode { get; set; }

    [Display(Name = "نام پدر")]
    [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
    [MinLength(2), MaxLength(50)]
    public string FatherName { get; set; }

    [Display(Name = "تلفن همراه")]
    [MaxLength(30), PhoneNumberValidation]
    public string? PhoneNumber { get; set; }
    public byte[] ImagebBytes { get; set; }
    public string Image { get; set; }
    public long AdmissionId { get; set; }
    public Admission Admission { get; set; } = null!;
    /// <summary>
    /// The web service's error text when the inquiry failed, empty when it answered; not stored.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.NotMapped]
    public string? Error { get; set; }
}
