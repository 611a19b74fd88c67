/*
 * Holds one insurer contract history as a single flat view model. It carries the contract dates,
 * general and signed professional, technical and anesthesia values, a dental value, in-patient,
 * out-patient and under-care percentages, and one amount for each visit type and each bed type.
 * DataAnnotations drive form validation: every numeric field except the two ids is Required and
 * range-limited, and the percentages are capped at 100. Of the properties declared here, only the
 * id, row, insurer name and the two dates appear in JSON. Everything else carries JsonIgnore, so
 * it moves through form binding or server code.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;

namespace ViewModels.HIS.HisAdmin;

public class InsurerHistoriesViewModelOld : CommonViewmodel
{
    /// <summary>
    /// Needed so model binding and System.Text.Json can build the object before they set its
    /// properties.
    /// </summary>
    public InsurerHistoriesViewModelOld()
    {
        
    }
    
    /// <summary>
    /// Sets the location and insurer ids in advance. Both are ignored in JSON, so this constructor
    /// or form binding is how they get values.
    /// </summary>
    public InsurerHistoriesViewModelOld(int InsurersLocationsid, int insurerid)
    {
        InsurersLocationsID = InsurersLocationsid;
        InsurerID           = insurerid;
    }

    /// <summary>
    /// The key is "Idx" and not the property name, so client code must read "Idx" to get the
    /// history id.
    /// </summary>
    [JsonPropertyName("Idx")]
    public int InsurerHistoryID { get; set; }

    [JsonPropertyName("ردیف")]
    public int Row { get; set; }

    [Display(Name = "بیمه گر")]
    [JsonPropertyName("بیمه گر")]
    public string InsurerName { get; set; }

    /// <summary>
    /// Required rejects null, empty and whitespace-only text. The date stays a plain string with no
    /// parsing in this model.
    /// </summary>
    [Display(Name = "شروع قرارداد")]
    [JsonPropertyName("شروع قرارداد")]
    [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
    public string StartDate { get; set; }

    [Display(Name = "پایان قرارداد")]
    [JsonPropertyName("پایان قرارداد")]
    [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
    public string EndDate { get; set; }

    /// <summary>
    /// Required never fails on a non-nullable number, because 0 is not null, so Range does the real
    /// checking: -5 fails with the attached message. JsonIgnore takes precedence, so this value
    /// never appears under its JsonPropertyName key.
    /// </summary>
    [Display(Name = "ضریب ریالی حرفه ای")]
    [JsonPropertyName("حرفه ای عمومی")]
    [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
    [Range(0, int.MaxValue, ErrorMessage = "مقدار وارد شده معتبر نیست")]
    [JsonIgnore]
    public double GeneralProfessionalValue { get; set; }

    [Display(Name = "ضریب ریالی فنی")]
    [JsonPropertyName("فنی عمومی")]
    [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
    [Range(0, int.MaxValue, ErrorMessage = "مقدار وارد شده معتبر نیست")]
    [JsonIgnore]
    public double GeneralTechnicalValue { get; set; }

    [Display(Name = "ضریب ریالی بیهوشی")]
    [JsonPropertyName("بیهوشی عمومی")]
    [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
    [Range(0, int.MaxValue, ErrorMessage = "مقدار وارد شده معتبر نیست")]
    [JsonIgnore]
    public double GeneralAnesthesia { get; set; }

    /// <summary>
    /// The signed values repeat the three general ones, with the same Required, Range and
    /// JsonIgnore attributes.
    /// </summary>
    [Display(Name = "ضریب ریالی حرفه ای نشاندار")]
    [JsonPropertyName("حرفه ای نشاندار")]
    [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
    [Range(0, int.MaxValue, ErrorMessage = "مقدار وارد شده معتبر نیست")]
    [JsonIgnore]
    public double SignedProfessionalValue { get; set; }

    [Display(Name = "ضریب ریالی فنی نشاندار")]
    [JsonPropertyName("فنی نشاندار")]
    [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
    [Range(0, int.MaxValue, ErrorMessage = "مقدار وارد شده معتبر نیست")]
    [JsonIgnore]
    public double SignedTechnicalValue { get; set; }

    [Display(Name = "ضریب ریالی بیهوشی نشاندار")]
    [JsonPropertyName("بیهوشی نشاندار")]
    [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
    [Range(0, int.MaxValue, ErrorMessage = "مقدار وارد شده معتبر نیست")]
    [JsonIgnore]
    public double SignedAnesthesia { get; set; }

    /// <summary>
    /// Unlike the six coefficients above, the dental value is an int and has no JsonPropertyName.
    /// </summary>
    [Display(Name = "ضریب ریالی دندانپزشکی")]
    [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
    [Range(0, int.MaxValue, ErrorMessage = "مقدار وارد شده معتبر نیست")]
    [JsonIgnore]
    public int DentalValue { get; set; }

    /// <summary>
    /// Has no Required or Range rule, so 0 passes validation. Like the location id, it is ignored
    /// in JSON.
    /// </summary>
    [Display(Name = "ش.بیمه")]
    [JsonPropertyName("ش.بیمه")]
    [JsonIgnore]
    public int InsurerID { get; set; }

    /// <summary>
    /// The percentage fields use Range(0, 100): 0 and 100 pass, while -1 or 101 fail with the
    /// message given here.
    /// </summary>
    [Display(Name = "درصد بستری")]
    [JsonPropertyName("%بستری")]
    [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
    [Range(0, 100, ErrorMessage = "مقدار وارد شده معتبر نیست")]
    [JsonIgnore]
    public int InPatientPercent { get; set; }

    [Display(Name = "درصد سرپایی")]
    [JsonPropertyName("%سرپایی")]
    [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
    [Range(0, 100, ErrorMessage = "مقدار وارد شده معتبر نیست")]
    [JsonIgnore]
    public int OutPatientPercent { get; set; }

    [Display(Name = "درصد تحت نظر")]
    [JsonPropertyName("%تحت نظر")]
    [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
    [Range(0, 100, ErrorMessage = "مقدار وارد شده معتبر نیست")]
    [JsonIgnore]
    public int UnderCarePercent { get; set; }

    /// <summary>
    /// Set by the two-argument constructor. It has no validation attributes.
    /// </summary>
    [Display(Name = "ش.م")]
    [JsonPropertyName("ش.م")]
    [JsonIgnore]
    public int InsurersLocationsID { get; set; }

    /// <summary>
    /// From here down the visit amounts are ints with Range(0, int.MaxValue). An int cannot go
    /// above that upper bound, so in practice this rule only rejects negative values.
    /// </summary>
    [Display(Name = "ویزیت عمومی")]
    [JsonPropertyName("ویزیت عمومی")]
    [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
    [Range(0, int.MaxValue, ErrorMessage = "مقدار وارد شده معتبر نیست")]
    [JsonIgnore]
    public int GeneralVisit { get; set; }

    [Display(Name = "ویزیت متخصص")]
    [JsonPropertyName("ویزیت متخصص")]
    [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
    [Range(0, int.MaxValue, ErrorMessage = "مقدار وارد شده معتبر نیست")]
    [JsonIgnore]
    public int SpecialtyVisit { get; set; }

    [Display(Name = "ویزیت فوق تخصص")]
    [JsonPropertyName("ویزیت فوق تخصص")]
    [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
    [Range(0, int.MaxValue, ErrorMessage = "مقدار وارد شده معتبر نیست")]
    [JsonIgnore]
    public int SubSpecialtyVisit { get; set; }

    [Display(Name = "ویزیت متخصص روانپزشکی")]
    [JsonPropertyName("ویزیت متخصص روانپزشکی")]
    [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
    [Range(0, int.MaxValue, ErrorMessage = "مقدار وارد شده معتبر نیست")]
    [JsonIgnore]
    public int PsychiatristVisit { get; set; }

    [Display(Name = "ویزیت فوق روانپزشکی")]
    [JsonPropertyName("ویزیت فوق روانپزشکی")]
    [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
    [Range(0, int.MaxValue, ErrorMessage = "مقدار وارد شده معتبر نیست")]
    [JsonIgnore]
    public int SubPsychiatristVisit { get; set; }

    [Display(Name = "کارشناس ارشد پروانه دار")]
    [JsonPropertyName("کارشناس ارشد پروانه دار")]
    [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
    [Range(0, int.MaxValue, ErrorMessage = "مقدار وارد شده معتبر نیست")]
    [JsonIgnore]
    public int LicensedSeniorVisit { get; set; }

    [Display(Name = "کارشناس ارشد")]
    [JsonPropertyName("کارشناس ارشد")]
    [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
    [Range(0, int.MaxValue, ErrorMessage = "مقدار وارد شده معتبر نیست")]
    [JsonIgnore]
    public int SeniorVisit { get; set; }

    /// <summary>
    /// The bed amounts follow the same Required, Range and JsonIgnore pattern as the visit amounts,
    /// with one int for each bed or care category.
    /// </summary>
    [Display(Name = "یک تختی")]
    [JsonPropertyName("یک تختی")]
    [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
    [Range(0, int.MaxValue, ErrorMessage = "مقدار وارد شده معتبر نیست")]
    [JsonIgnore]
    public int SingleBed { get; set; }

    [Display(Name = "دو تختی")]
    [JsonPropertyName("دو تختی")]
    [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
    [Range(0, int.MaxValue, ErrorMessage = "مقدار وارد شده معتبر نیست")]
    [JsonIgnore]
    public int DoubleBeds { get; set; }

    [Display(Name = "سه تختی")]
    [JsonPropertyName("سه تختی")]
    [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
    [Range(0, int.MaxValue, ErrorMessage = "مقدار وارد شده معتبر نیست")]
    [JsonIgnore]
    public int TripleBeds { get; set; }

    /// <summary>
    /// Attendant is grouped with the bed amounts and is checked the same way.
    /// </summary>
    [Display(Name = "همراه")]
    [JsonPropertyName("همراه")]
    [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
    [Range(0, int.MaxValue, ErrorMessage = "مقدار وارد شده معتبر نیست")]
    [JsonIgnore]
    public int Attendant { get; set; }

    [Display(Name = "تخت نوزاد")]
    [JsonPropertyName("تخت نوزاد")]
    [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
    [Range(0, int.MaxValue, ErrorMessage = "مقدار وارد شده معتبر نیست")]
    [JsonIgnore]
    public int BabyBed { get; set; }

    [Display(Name = "تخت نوزاد سطح دوم")]
    [JsonPropertyName("تخت نوزاد سطح دوم")]
    [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
    [Range(0, int.MaxValue, ErrorMessage = "مقدار وارد شده معتبر نیست")]
    [JsonIgnore]
    public int SecondLevelBabyBed { get; set; }

    [Display(Name = "تخت روانی")]
    [JsonPropertyName("تخت روانی")]
    [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
    [Range(0, int.MaxValue, ErrorMessage = "مقدار وارد شده معتبر نیست")]
    [JsonIgnore]
    public int PsychoticBed { get; set; }

    [Display(Name = "تخت سوختگی")]
    [JsonPropertyName("تخت سوختگی")]
    [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
    [Range(0, int.MaxValue, ErrorMessage = "مقدار وارد شده معتبر نیست")]
    [JsonIgnore]
    public int BurnBed { get; set; }

    [Display(Name = "تخت مراقب بینابینی")]
    [JsonPropertyName("تخت مراقب بینابینی")]
    [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
    [Range(0, int.MaxValue, ErrorMessage = "مقدار وارد شده معتبر نیست")]
    [JsonIgnore]
    public int IntermediateBed { get; set; }

    [Display(Name = "تخت ویژه قلبی")]
    [JsonPropertyName("تخت ویژه قلبی")]
    [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
    [Range(0, int.MaxValue, ErrorMessage = "مقدار وارد شده معتبر نیست")]
    [JsonIgnore]
    public int CCUBed { get; set; }

    [Display(Name = "تخت پیشتیبان ویژه قلبی")]
    [JsonPropertyName("تخت پیشتیبان ویژه قلبی")]
    [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
    [Range(0, int.MaxValue, ErrorMessage = "مقدار وارد شده معتبر نیست")]
    [JsonIgnore]
    public int PCCUBed { get; set; }

    [Display(Name = "تخت وِیژه عمومی")]
    [JsonPropertyName("تخت وِیژه عمومی")]
    [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
    [Range(0, int.MaxValue, ErrorMessage = "مقدار وارد شده معتبر نیست")]
    [JsonIgnore]
    public int PICUBed { get; set; }

    /// <summary>
    /// Last field. A new bed type added here needs the same attribute set, including JsonIgnore, or
    /// its value will be written to JSON output.
    /// </summary>
    [Display(Name = "تخت وِیژه سوختگی")]
    [JsonPropertyName("تخت وِیژه سوختگی")]
    [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
    [Range(0, int.MaxValue, ErrorMessage = "مقدار وارد شده معتبر نیست")]
    [JsonIgnore]
    public int BurnICUBed { get; set; }
}
