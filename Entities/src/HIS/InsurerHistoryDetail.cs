/*
 * Holds two shapes of insurer tariff. InsurerHistoryDetail is one dated period under an
 * InsurerHistory, with decimal professional, technical and anesthesia values, an optional fixed
 * cost and an optional separate insurer percent, and ServiceEvent rows reference it through two
 * collections. InsurerHistoryOld is a standalone wide row that keeps double amounts, whole-number
 * percents, visit rates and per-bed-type rates in flat columns, plus one flag per patient type.
 */
using Entities.BaseEntities;
using System.ComponentModel.DataAnnotations;

namespace Entities.HIS;

public class InsurerHistoryDetail : BaseEntity
{
    public int Id { get; set; }
    [Display(Name = "شروع قرارداد")]
    public DateTime StartDate { get; set; }
    [Display(Name = "پایان قرارداد")]
    public DateTime EndDate { get; set; }
    [Display(Name = "تاریخ اعمال")]
    public DateTime ApplyDate { get; set; }
    [Display(Name = "مبلغ حرفه ای عمومی")]
    public decimal ProfessionalValue { get; set; }
    [Display(Name = "مبلغ فنی عمومی")]
    public decimal TechnicalValue { get; set; }
    [Display(Name = "مبلغ بیهوشی عمومی")]
    public decimal AnesthesiaValue { get; set; }
    /// <summary>
    /// FixedCostValue always has a value, 0 by default, even when IsFixedCost is false. A 0 amount
    /// alone therefore doesn't tell whether the flag is set.
    /// </summary>
    public bool IsFixedCost { get; set; }
    public decimal FixedCostValue { get; set; }
    /// <summary>
    /// Both are nullable. The flag has three states (true, false and null), and the percent may be
    /// null even when the flag is true, because nothing here couples them.
    /// </summary>
    public bool? IsDiffrentInsurerPercent { get; set; }
    public int? DiffrentInsurerPercent { get; set; }

    public int InsurerHistoryId { get; set; }
    public InsurerHistory InsurerHistory { get; set; }
    /// <summary>
    /// These are two ServiceEvent collections, each its own relationship, so they are not
    /// interchangeable.
    /// </summary>
    public ICollection<ServiceEvent> SeviceHistoryInsurer1 { get; set; }
    public ICollection<ServiceEvent> SeviceHistoryInsurer2 { get; set; }
}

/// <summary>
/// This class has no navigation properties or foreign keys, so nothing in it links its rows to
/// Insurer or InsurerHistory.
/// </summary>
public class InsurerHistoryOld : BaseEntity
{
    [Key]
    public int Id { get; set; }
    [Display(Name = "شروع قرارداد")]
    public DateTime StartDate { get; set; }
    [Display(Name = "پایان قرارداد")]
    public DateTime EndDate { get; set; }
    [Display(Name = "مبلغ حرفه ای عمومی")]
    public double GeneralProfessionalValue { get; set; }
    [Display(Name = "مبلغ فنی عمومی")]
    public double GeneralTechnicalValue { get; set; }
    [Display(Name = "مبلغ بیهوشی عمومی")]
    public double GeneralAnesthesia { get; set; }
    [Display(Name = "مبلغ حرفه ای نشاندار")]
    public double SignedProfessionalValue { get; set; }
    [Display(Name = "مبلغ فنی نشاندار")]
    public double SignedTechnicalValue { get; set; }
    [Display(Name = "مبلغ بیهوشی نشاندار")]
    public double SignedAnesthesia { get; set; }
    [Display(Name = "مبلغ ضریب دندانپزشکی")]
    public int DentalValue { get; set; }
    [Display(Name = "درصد بستری")]
    public int InPatientPercent { get; set; }
    [Display(Name = "درصد سرپایی")]
    public int OutPatientPercent { get; set; }
    [Display(Name = "درصد تحت نظر")]
    public int UnderCarePercent { get; set; }
    [Display(Name = "ویزیت عمومی")]
    public int GeneralVisit { get; set; }
    [Display(Name = "ویزیت متخصص")]
    public int SpecialtyVisit { get; set; }
    [Display(Name = "ویزیت فوق تخصص")]
    public int SubSpecialtyVisit { get; set; }
    [Display(Name = "ویزیت متخصص روانپزشکی")]
    public int PsychiatristVisit { get; set; }
    [Display(Name = "ویزیت فوق روانپزشکی")]
    public int SubPsychiatristVisit { get; set; }
    [Display(Name = "کارشناس ارشد پروانه دار")]
    public int LicensedSeniorVisit { get; set; }
    [Display(Name = "کارشناس ارشد")]
    public int SeniorVisit { get; set; }
    [Display(Name = "یک تختی")]
    public int SingleBed { get; set; }
    [Display(Name = "دو تختی")]
    public int DoubleBeds { get; set; }
    [Display(Name = "سه تختی")]
    public int TripleBeds { get; set; }
    [Display(Name = "همراه")]
    public int Attendant { get; set; }
    [Display(Name = "تخت نوزاد")]
    public int BabyBed { get; set; }
    [Display(Name = "تخت نوزاد سطح دوم")]
    public int SecondLevelBabyBed { get; set; }
    [Display(Name = "تخت روانی")]
    public int PsychoticBed { get; set; }
    [Display(Name = "تخت سوختگی")]
    public int BurnBed { get; set; }
    [Display(Name = "تخت مراقب بینابینی")]
    public int IntermediateBed { get; set; }
    [Display(Name = "تخت ویژه قلبی")]
    public int CCUBed { get; set; }
    [Display(Name = "تخت پیشتیبان ویژه قلبی")]
    public int PCCUBed { get; set; }
    [Display(Name = "تخت وِیژه عمومی")]
    public int PICUBed { get; set; }
    [Display(Name = "تخت وِیژه سوختگی")]
    public int BurnICUBed { get; set; }
    /// <summary>
    /// Each flag sits beside an int percent above, InPatientPercent, OutPatientPercent or
    /// UnderCarePercent, and both are stored whatever the flag's value.
    /// </summary>
    public bool InPatient { get; set; }
    public bool OutPatient { get; set; }
    public bool UnderCarePatient { get; set; }
}
