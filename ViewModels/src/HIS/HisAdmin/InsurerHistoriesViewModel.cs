/*
 * Defines two view models for insurer contract histories: a header row for a list, and a detail
 * row that holds dates and professional, technical and anesthesia values that a form validates.
 * Both inherit CommonViewmodel. Both take their JSON keys from JsonPropertyName, and many of those
 * keys are Persian labels, so JSON clients must use those keys and not the property names. A
 * detail points to its header through InsurerHistoryId.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;

namespace ViewModels.HIS.HisAdmin;

public class InsurerHistoriesViewModel : CommonViewmodel
{
    /// <summary>
    /// The parameterless constructor lets model binding and System.Text.Json create the object. The
    /// other constructors fill in keys up front.
    /// </summary>
    public InsurerHistoriesViewModel()
    {
        
    }
    
    public InsurerHistoriesViewModel(int insurerHistoryID)
    {
        InsurerHistoryID = insurerHistoryID;
    }
    
    public InsurerHistoriesViewModel(int insurersLocationsid, int insurerid)
    {
        InsurersLocationsId = insurersLocationsid;
        InsurerId = insurerid;
    }

    /// <summary>
    /// Serialized as "Id" rather than InsurerHistoryID, so grid clients read the key "Id".
    /// </summary>
    [JsonPropertyName("Id")]
    public int InsurerHistoryID { get; set; }

    [JsonPropertyName("ردیف")]
    public int Row { get; set; }

    [Display(Name = "نام")]
    [JsonPropertyName("نام")]
    public string HistoryName { get; set; } 
    
    /// <summary>
    /// Location and insurer ids are ignored in JSON both ways, so they come from the constructor or
    /// from form binding and never from a JSON body.
    /// </summary>
    [Display(Name = "مرکز")]
    [JsonPropertyName("مرکز")]
    [JsonIgnore]
    public int InsurersLocationsId { get; set; }

    [Display(Name = "ش.بیمه")]
    [JsonPropertyName("ش.بیمه")]
    [JsonIgnore]
    public int InsurerId { get; set; }
    
    [Display(Name = "بیمه گر")]
    [JsonPropertyName("بیمه گر")]
    public string InsurerName { get; set; }

    [Display(Name = "شروع قرارداد")]
    [JsonPropertyName("شروع قرارداد")]
    public string StartDate { get; set; }

    [Display(Name = "پایان قرارداد")]
    [JsonPropertyName("پایان قرارداد")]
    public string EndDate { get; set; }

    [Display(Name = "تاریخ اعمال")]
    [JsonPropertyName("تاریخ اعمال")]
    public string ApplyDate { get; set; }
    
    [Display(Name = "مابه التفاوت")]
    [JsonPropertyName("HasDiffrence")]
    public bool HasDiffrence { get; set; }
    
    [Display(Name = "% متفاوت")]
    [JsonPropertyName("IsDiffrentInsurerPercent")]
    public bool IsDiffrentInsurerPercent { get; set; }
    
    /// <summary>
    /// Nullable, so the percent can stay unset. Its JSON key is not the same as the key the detail
    /// model uses for its matching property.
    /// </summary>
    [Display(Name = "% متفاوت بیمه")]
    [JsonPropertyName("% متفاوت")]
    public int? DiffrentInsurerPercent { get; set; }
    
    [Display(Name = "%متغییر پذیرش")]
    [JsonPropertyName("IsMultiValue")]
    public bool IsMultiValue { get; set; }
    
    [Display(Name = "فعال / غیرفعال")]
    [JsonPropertyName("IsActive")]
    public bool IsActive { get; set; }
}

public class InsurerHistoriesDetailViewModel : CommonViewmodel
{
    public InsurerHistoriesDetailViewModel()
    {
        
    }

    /// <summary>
    /// Sets both ids in one step, which ties this detail to its parent history.
    /// </summary>
    public InsurerHistoriesDetailViewModel(int insurerHistoryDetailId, int insurerHistoryId)
    {
        InsurerHistoryDetailId = insurerHistoryDetailId;
        InsurerHistoryId = insurerHistoryId;
    }

    [Display(Name = "Id")]
    [JsonPropertyName("Id")]
    public int InsurerHistoryDetailId { get; set; }

    [JsonPropertyName("ردیف")]
    public int Row { get; set; }

    /// <summary>
    /// Required rejects null, empty and whitespace-only text, and the {0} in the message is filled
    /// from the Display name. The value stays a plain string.
    /// </summary>
    [Display(Name = "شروع قرارداد")]
    [Required(ErrorMessage = "وارد کردن مقدار {0} الزامی است")]
    public string StartDate { get; set; }

    [Display(Name = "پایان قرارداد")]
    [Required(ErrorMessage = "وارد کردن مقدار {0} الزامی است")]
    public string EndDate { get; set; }

    [Display(Name = "تاریخ اعمال")]
    [Required(ErrorMessage = "وارد کردن مقدار {0} الزامی است")]
    public string ApplyDate { get; set; }

    /// <summary>
    /// A non-nullable decimal defaults to 0 and is never null, so Required alone never fails here.
    /// </summary>
    [Display(Name = "ضریب ریالی حرفه ای")]
    [Required(ErrorMessage = "وارد کردن مقدار {0} الزامی است")]
    public decimal ProfessionalValue { get; set; }

    [Display(Name = "ضریب ریالی فنی")]
    [Required(ErrorMessage = "وارد کردن مقدار {0} الزامی است")]
    public decimal TechnicalValue { get; set; }

    [Display(Name = "ضریب ریالی بیهوشی")]
    [Required(ErrorMessage = "وارد کردن مقدار {0} الزامی است")]
    public decimal AnesthesiaValue { get; set; }

    public int InsurerHistoryId { get; set; }

    /// <summary>
    /// Has no initializer, so it stays null until assigned. Each element is another detail row and
    /// is serialized with this object.
    /// </summary>
    public List<InsurerHistoriesDetailViewModel> DetailViewModels { get; set; }

    public string HistoryName { get; set; }
    
    [Display(Name = "خارج از کتاب")]
    [JsonPropertyName("خارج از کتاب")]
    public bool IsFixedCost { get; set; }
    
    [Display(Name = "مبلغ ثابت")]
    [JsonPropertyName("مبلغ ثابت")]
    public decimal FixedCostValue { get; set; }
    
    [Display(Name = "% متفاوت بیمه")]
    [JsonIgnore]
    public bool IsDiffrentInsurerPercent { get; set; }
    
    /// <summary>
    /// Range(0, 100) accepts 0 and 100 and rejects 101. A null value passes, because RangeAttribute
    /// treats null as valid.
    /// </summary>
    [Display(Name = "% متفاوت بیمه")]
    [JsonPropertyName("% متفاوت بیمه")]
    [Range(0, 100)]
    public int? DiffrentInsurerPercent { get; set; }
    
    [Display(Name = "فعال")]
    [JsonPropertyName("IsActive")]
    public bool IsActive { get; set; }
}
