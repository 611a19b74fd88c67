/*
 * Holds the filter choices for an inpatient admission report: admit and discharge date ranges,
 * each kept both as a range object and as Persian date strings. For each filter dimension it pairs
 * an array of chosen ids with a TreeViewmodel that carries the options to pick from. The same
 * object also holds the chosen report's id, name, file name and optional stored procedure name, so
 * one instance carries both the filters and which report to run.
 */
using Entities.HIS;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.ReportRequiermentsViewModels;

namespace ViewModels.HIS
{
    public class AdmissionInPatientParamsViewModel
    {
        /// <summary>
        /// The two flags say which date range the search uses; the shown code places no rule on
        /// setting both or neither.
        /// </summary>
        public VisitDateFromTo VisitDateFromTo { get; set; }
        public DateOutFromTo DateOutFromTo { get; set; }
        public bool SearchByAdmitDate { get; set; }
        public bool SearchByDischargeDate { get; set; }


        /// <summary>
        /// String form of the admit range start, kept beside VisitDateFromTo; the class itself does
        /// no conversion between the two.
        /// </summary>
        [Display(Name = "پذیرش از")]
        [JsonPropertyName("PersianVisitDateFrom")]
        public string PersianVisitDateFrom { get; set; }

        [Display(Name = "پذیرش تا")]
        [JsonPropertyName("PersianVisitDateTo")]
        public string PersianVisitDateTo { get; set; }

        [Display(Name = "ترخیص از")]
        [JsonPropertyName("PersianDateOutFrom")]
        public string PersianDateOutFrom { get; set; }

        [Display(Name = "ترخیص تا")]
        [JsonPropertyName("PersianDateOutTo")]
        public string PersianDateOutTo { get; set; }

        /// <summary>
        /// The only Required member: validation fails when LocationIds is null and shows its
        /// Display label in the message, while an empty array still passes RequiredAttribute.
        /// </summary>
        [Display(Name = "مکان مراجعه")]
        [JsonPropertyName("LocationIds")]
        [Required(ErrorMessage = "انتخاب کردن '{0}' الزامی است")]
        public int[] LocationIds { get; set; }
        [JsonPropertyName("LocationsList")]
        public TreeViewmodel<int> LocationsList { get; set; }


        [Display(Name = "پزشک ")]
        [JsonPropertyName("DoctorIds")]
        public int[] DoctorIds { get; set; }
        [JsonPropertyName("DoctorsList")]
        public TreeViewmodel<int> DoctorsList{ get; set; }


        /// <summary>
        /// Both provider selections hold string ids and draw their options from the single
        /// ProvidersList below.
        /// </summary>
        [Display(Name = "کارشناس ")]
        [JsonPropertyName("ProviderIds")]
        public string[] ProviderIds { get; set; }
        [Display(Name = "کارشناس دوم ")]
        [JsonPropertyName("ProviderIds2")]
        public string[] ProviderIds2 { get; set; }
        [JsonPropertyName("ProvidersList")]
        public TreeViewmodel<string> ProvidersList { get; set; }


        [Display(Name = "بیمه پایه")]
        [JsonPropertyName("InsurerIds")]
        public int[] InsurerIds { get; set; }
        [JsonPropertyName("InsurerList")]
        public TreeViewmodel<int> InsurerList { get; set; }


        /// <summary>
        /// Serialized and read under the key InsurerID2 rather than the property name, so JSON
        /// clients must use that key.
        /// </summary>
        [Display(Name = "بیمه مکمل")]
        [JsonPropertyName("InsurerID2")]
        public int[] InsurerIds2 { get; set; }
        [JsonPropertyName("InsurerList2")]
        public TreeViewmodel<int> InsurerList2 { get; set; }


        [Display(Name = "علت مراجعه")]
        [JsonPropertyName("ReasonIds")]
        public int[] ReasonIds { get; set; }
        [JsonPropertyName("ReasonsList")]
        public TreeViewmodel<int> ReasonsList { get; set; }


        [Display(Name = "گروه خدمت")]
        [JsonPropertyName("GroupIds")]
        public int[] GroupIds { get; set; }
        [JsonPropertyName("GroupCategoriesList")]
        public TreeViewmodel<int> GroupCategoriesList { get; set; }

        [Display(Name = "دسته خدمت")]
        [JsonPropertyName("SubCategoryIds")]
        public int[] SubCategoryIds { get; set; }
        [JsonPropertyName("SubCategoriesList")]
        public TreeViewmodel<int> SubCategoriesList { get; set; }

        [Display(Name = "تکمیل")]
        [JsonPropertyName("IsComplete")]
        public bool IsComplete { get; set; }

        [Display(Name = "پرداخت")]
        [JsonPropertyName("IsCleared")]
        public bool IsCleared { get; set; }

        [Display(Name = "منطقه بنیاد")]
        [JsonPropertyName("JanbazOfficeIds")]
        public int[] JanbazOfficeIds { get; set; }
        [JsonPropertyName("JanbazOfficesList")]
        public TreeViewmodel<int> JanbazOfficesList { get; set; }


        /// <summary>
        /// Nullable option list for the report picker; the chosen value lands in ReportId.
        /// </summary>
        public SelectList? ReportIds { get; set; }

        [Display(Name = "نام گزارش")]
        public int ReportId { get; set; }
        public string ReportName { get; set; }
        public string ReportFileName { get; set; }
        /// <summary>
        /// The flag and the procedure name travel together; nothing in this class checks that a
        /// name is present when the flag is true.
        /// </summary>
        public bool IsUsingStoredProcedure { get; set; }
        public string StoredProcedureName { get; set; }

        [Display(Name = "وضعیت حساب")]
        public AccountStatusType AccountStatusType { get; set; }
        [Display(Name = "وضعیت")]
        public bool IsActive { get; set; }
        /// <summary>
        /// Left out of JSON in both directions, so ViewName is never filled from a JSON request
        /// body.
        /// </summary>
        [JsonIgnore]
        public string ViewName { get; set; }
    }

}
