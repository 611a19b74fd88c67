/*
 * Holds one stored-procedure report definition tied to a location: the database address, name and
 * credentials, the procedure name, the report and report-group ids and names, the period, calendar
 * and result settings, an optional third parameter and an active flag. JSON output carries only
 * the ids, address, database name, report names, procedure name, location id and status.
 * Credentials, query text, the Locations entity and the parameter settings are left out by
 * [JsonIgnore]. The two-argument constructor sets only LocationID and ParentLocationID. The
 * parameterless one leaves every property at its default.
 */
using static DateCoordinatorForReport;
using Entities.LocationsEntities;
using Entities.ReportsEntities;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;

namespace ViewModels.Location
{
    public class LocationDashboardSPViewModels
    {
        public LocationDashboardSPViewModels() { }
        public LocationDashboardSPViewModels(int locationID, int? parentLocationID)
        {
            this.LocationID = locationID;
            this.ParentLocationID = parentLocationID;
        }

        /// <summary>
        /// ProcedureID is serialized under the key Id, not under its own name.
        /// </summary>
        [Display(Name = "Id")]
        [JsonPropertyName("Id")]
        public int ProcedureID { get; set; }

        /// <summary>
        /// Validation fails when the value is null, empty or whitespace, or when it is longer than
        /// 50 characters.
        /// </summary>
        [Display(Name = "IP")]
        [JsonPropertyName("IPAddress")]
        [Required]
        [MaxLength(50)]
        public string IPAddress { get; set; }

        [Display(Name = "DbName")]
        [JsonPropertyName("DbName")]
        [Required]
        [MaxLength(50)]
        public string DbName { get; set; }

        /// <summary>
        /// [JsonIgnore] also skips this property when JSON is read. A JSON request body therefore
        /// leaves the credentials null, and Required then fails unless form binding or code assigns
        /// them.
        /// </summary>
        [Display(Name = "DbUserName")]
        [JsonIgnore]
        [Required]
        [MaxLength(50)]
        public string DbUserName { get; set; }

        [Display(Name = "DbPassword")]
        [JsonIgnore]
        [Required]
        [MaxLength(50)]
        public string DbPassword { get; set; }

        [Display(Name = "گروه گزارش")]
        [JsonPropertyName("ParentReportID")]
        public int ParentReportID { get; set; }

        [JsonIgnore]
        public string ParentReportName { get; set; }

        [Display(Name = "نام گزارش")]
        [JsonPropertyName("ReportName")]
        public string ReportName { get; set; }

        /// <summary>
        /// The procedure name may be up to 300 characters, which is longer than the 50-character
        /// limit on the connection fields.
        /// </summary>
        [Display(Name = "نام پروسیجر")]
        [JsonPropertyName("ProcedureName")]
        [Required]
        [MaxLength(300)]
        public string ProcedureName { get; set; }

        [Display(Name = "StringQuery")]
        [JsonIgnore]
        public string StringQuery { get; set; }

        /// <summary>
        /// LocationID has no JsonPropertyName, so its JSON key follows the serializer's naming
        /// policy. The two-argument constructor sets it.
        /// </summary>
        public int LocationID { get; set; }

        [JsonIgnore]
        public Locations locations { get; set; }

        [JsonIgnore]
        public int? ParentLocationID { get; set; }

        [JsonIgnore]
        [Display(Name = "نوع گزارش")]
        public ReportResultTypes ReportResultType { get; set; }

        [JsonIgnore]
        [Display(Name = "دوره زمانی")]
        public ReportPeriodTypes ReportPeriodType { get; set; }


        /// <summary>
        /// ReportId is also serialized under its own name. ParentReportId below is a different
        /// property from ParentReportID above and is never written to JSON.
        /// </summary>
        [Required]
        public int ReportId { get; set; }

        [JsonIgnore]
        public int? ParentReportId { get; set; }

        [JsonIgnore]
        public ReportCalendarTypesParameter CalendarType { get; set; }

        /// <summary>
        /// The third-parameter settings are a flag, a title and a default value. All three are
        /// excluded from JSON, so they reach this object only through form binding or code.
        /// </summary>
        [Display(Name = "نیاز به پارامتر سوم")]
        [JsonIgnore]
        public bool IsRequireParam3 { get; set; }

        [JsonIgnore]
        [Display(Name = "نام پارامتر")]
        public string Param3Title { get; set; }

        [JsonIgnore]
        [Display(Name = "مقدار پیش فرض")]
        public string Param3Value { get; set; }


        [Display(Name = "وضعیت")]
        [JsonPropertyName("IsActive")]
        public bool IsActive { get; set; }
    }
}
