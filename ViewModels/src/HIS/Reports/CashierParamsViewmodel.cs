/*
 * Gathers the filters for a cashier report: an admission date range with a required start,
 * selected users and doctors, a location, and a chosen report with its file or stored procedure.
 * Selections travel as id arrays, while tree models and a SelectList supply the choices.
 */
using Common;

using Entities.HIS;

using Microsoft.AspNetCore.Mvc.Rendering;

using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

using ViewModels.CommonViewModels;
using ViewModels.ReportRequiermentsViewModels;

using static ViewModels.HIS.Reports.CashierParamsViewmodel;

namespace ViewModels.HIS.Reports

{
    public class CashierParamsViewmodel : CommonViewmodel
    {
        public DateInFromTo DateInFromTo { get; set; }
        public VisitDateFromTo VisitDateFromTo { get; set; }
        public BillingType BillingType { get; set; }

        [JsonPropertyName("LocationId")]
        public int LocationId { get; set; }

        #region DateIn
        [Display(Name = "مراجعه از")]
        [JsonPropertyName("PersianDateInFrom")]
        [Required(ErrorMessage = "وارد کردن '{0}' الزامی است")]
        public string PersianDateInFrom { get; set; }

        /// <summary>
        /// Optional, unlike PersianDateInFrom, so a request may give only a start date.
        /// </summary>
        [Display(Name = "مراجعه تا")]
        [JsonPropertyName("PersianDateInTo")]
        public string PersianDateInTo { get; set; }
        #endregion

        #region User
        /// <summary>
        /// The JSON key UserIds belongs to this tree, while the UserIds array below is written
        /// under UserId, so clients must use the keys rather than the C# names.
        /// </summary>
        [JsonPropertyName("UserIds")]
        public TreeViewmodel<string> UsersList { get; set; }

        [Display(Name = "کاربر")]
        [JsonPropertyName("UserId")]
        public string[] UserIds { get; set; }
        #endregion

        #region DoctorIds
        [Display(Name = "پزشک ")]
        [JsonPropertyName("DoctorIds")]
        public int[] DoctorIds { get; set; }

        [JsonPropertyName("DoctorsList")]
        public TreeViewmodel<int> DoctorsList { get; set; }
        #endregion
        public SelectList ReportIds { get; set; }
        [Display(Name = "نام گزارش")]
        public int ReportId { get; set; }
        public string ReportName { get; set; }
        public string ReportFileName { get; set; }
        /// <summary>
        /// Pairs with StoredProcedureName below, and no attribute ties the two together.
        /// </summary>
        public bool IsUsingStoredProcedure { get; set; }
        public string StoredProcedureName { get; set; }

        [JsonIgnore]
        public string viewName { get; set; }
    }


}
