/*
 * Links insurers to locations for admin screens. InsurersLocationsViewModel is one
 * insurer–location row, and InsurersLocationsCompleteViewModel extends an insurer-history model
 * with the same link fields. InsurersLocationsDuplicationviewmodel carries an insurer, a second
 * insurer id and a set of ids. Numeric keys are mostly hidden from JSON, while the matching names
 * are exported under Persian keys.
 */
using Entities.HIS;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;

namespace ViewModels.HIS.HisAdmin
{
    public class InsurersLocationsViewModel : CommonViewmodel
    {
        /// <summary>
        /// System.Text.Json and model binding build the object through this parameterless
        /// constructor, since the other two take arguments.
        /// </summary>
        public InsurersLocationsViewModel()
        {
        }

        /// <summary>
        /// Sets only the link key, and every other field keeps its default; for example, InsurerID
        /// stays 0.
        /// </summary>
        public InsurersLocationsViewModel(int insurersLocationsId)
        {
            this.InsurersLocationsID = insurersLocationsId;
        }

        /// <summary>
        /// Sets the location and its optional parent; passing null leaves ParentLocationID null.
        /// </summary>
        public InsurersLocationsViewModel(int locationId, int? parentLocationId)
        {
            this.LocationID = locationId;
            ParentLocationID = parentLocationId;
        }

        /// <summary>
        /// The link key is exported under "Id", the same key InsurersViewModel uses for an insurer.
        /// </summary>
        [JsonPropertyName("Id")]
        public int InsurersLocationsID { get; set; }
        [Display(Name = "نام بیمه  ")]
        [JsonIgnore]
        public int InsurerID { get; set; }
        [Display(Name = "بیمه گر")]
        [JsonPropertyName("بیمه گر")]
        public string InsurerName { get; set; }
        [Display(Name = "ش.مکان")]
        [JsonIgnore]
        public int LocationID { get; set; }
        [Display(Name = "مکان")]
        [JsonPropertyName("مکان")]
        public string LocationName { get; set; }
        [Display(Name = "مرکز")]
        [JsonIgnore]
        public int? ParentLocationID { get; set; }
        [Display(Name = "دریافت مابه التفاوت")]
        public bool HasDiffrence { get; set; }
        [Display(Name = "امکان تغییر درصد بیمه هنگام پذیرش")]
        public bool MultiValue { get; set; }
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }
        /// <summary>
        /// Nullable and hidden from JSON; a link without an insurer history keeps null here.
        /// </summary>
        [JsonIgnore]
        public int? InsurerHistoryID { get; set; }
        [Display(Name = "کاربر سرویس")]
        public string WebServiceUserName { get; set; }
        /// <summary>
        /// Not written to JSON output.
        /// </summary>
        [Display(Name = "کلمه عبور")]
        [JsonIgnore]
        public string WebServicePassword { get; set; }
        [Display(Name = "کد اقتصادی  / کد مرکز")]
        public string WebServiceEconomicCode { get; set; }
        [Display(Name = "کد ارسال کننده")]
        public string BankMelliSenderCode { get; set; }
        [Display(Name = "ثبت هزینه بر خط")]
        public bool? IsRegisteredOnline { get; set; }
        [Display(Name = "وضعیت وب سرویس")]
        public bool WebServiceIsActive { get; set; }
        public InsuranceWebServiceType InsuranceWebServiceType { get; set; }
    }

    public class InsurersLocationsCompleteViewModel : InsurerHistoriesViewModel
    {
        /// <summary>
        /// Exported as "inslocid" here, unlike the "Id" key of InsurersLocationsViewModel, so
        /// clients reading both shapes must use different keys.
        /// </summary>
        [JsonPropertyName("inslocid")]
        public int InsurersLocationsID { get; set; }
        [Display(Name = "ش.بیمه")]
        [JsonPropertyName("InsurerID")]
        public int InsurerID { get; set; }
        [Display(Name = "بیمه گر")]
        [JsonPropertyName("بیمه گر")]
        public string InsurerName { get; set; }
        [Display(Name = "ش.مکان")]
        [JsonIgnore]
        public int LocationID { get; set; }
        [Display(Name = "مکان")]
        [JsonPropertyName("مکان")]
        public string LocationName { get; set; }
        [Display(Name = "مرکز")]
        [JsonIgnore]
        public int? ParentLocationID { get; set; }
        public string WebServiceUserName { get; set; }
        public string WebServicePassword { get; set; }
        public string WebServiceEconomicCode { get; set; }
        [Display(Name = "WebServiceIsActive")]
        [JsonPropertyName("WebServiceIsActive")]
        public bool WebServiceIsActive { get; set; }
    }

    /// <summary>
    /// Bundles an insurer with DupblicationInsurerId and selected ids. Ids is hidden from JSON, so
    /// TreeViewWithIds is the only id set that is serialized.
    /// </summary>
    public class InsurersLocationsDuplicationviewmodel
    {
        [JsonPropertyName("inslocid")]
        public int InsurersLocationsID { get; set; }
        [Display(Name = "ش.بیمه")]
        [JsonPropertyName("InsurerID")]
        public int InsurerID { get; set; }
        [Display(Name = "بیمه گر")]
        [JsonPropertyName("بیمه گر")]
        public string InsurerName { get; set; }
        public int DupblicationInsurerId { get; set; }
        [JsonIgnore]
        public int[] Ids { get; set; }
        public ReportRequiermentsViewModels.TreeviewWithIdsViewmodel TreeViewWithIds { get; set; }
    }
}
