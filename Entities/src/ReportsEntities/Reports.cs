/*
 * Models system reports, the roles allowed to open them, and the chart data points that reports
 * produce. A Reports row names a report file or stored procedure and may belong to a location.
 * Each ReportAccess row grants one role access to one report. ReportsData rows keep a computed
 * point per report, location and procedure, with a name, a numeric y value and an optional
 * drilldown key.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Entities.BaseEntities;
using Entities.IdentityEntities;
using Entities.LocationsEntities;

namespace Entities.ReportsEntities
{
    [Description("گزارشهای سیستمی")]
    public class Reports : BaseEntity
    {
        public int Id { get; set; }


        public string? ReportNo { get; set; }


        public string? DisplayName { get; set; }


        public string? FileName { get; set; }


        public ReportUsageType UsageType { get; set; }


        public string? FilePath { get; set; }


        public string? ReportFolder { get; set; }


        /// <summary>
        /// Nullable, so a report may leave unstated whether it runs a stored procedure.
        /// </summary>
        public bool? IsUsingStoredProcedure { get; set; }


        public string? StoredProcedureName { get; set; }


        /// <summary>
        /// Null leaves the report unattached to any location.
        /// </summary>
        public int? LocationId { get; set; }

        public Locations? Locations { get; set; }

        public ReportType ReportType { get; set; }

        public virtual ICollection<ReportAccess> ReportAccess { get; set; }


    }

    public class ReportAccess
    {

        public int Id { get; set; }


        public int ReportsId { get; set; }

        public Reports Reports { get; set; }


        public string RoleId { get; set; }

        public Role Role { get; set; }
    }

    public class ReportsData
    {

        // left out of JSON: a chart point is read by its lowercase names, and the program's
        // case-insensitive camelCase names would make this "id" beside id below
        [System.Text.Json.Serialization.JsonIgnore]
        public int Id { get; set; }

        [System.ComponentModel.DataAnnotations.MaxLength(500)]
        public string? name { get; set; }

        public string? drilldown { get; set; }

        public double y { get; set; }

        /// <summary>
        /// NotMapped: id and data exist only on the object and in its JSON, never in the table.
        /// </summary>
        [NotMapped]
        public string id { get; set; }

        [NotMapped]
        public string? data { get; set; }

        public int ReportID { get; set; }//وابستگی با جدول اصلی

        [MaxLength(500)]
        public string? ReportName { get; set; }

        public int LocationID { get; set; }

        [MaxLength(300)]
        public string? LocationName { get; set; }


        public int ProcedureID { get; set; }

        public DateTime InsertDate { get; set; }
    }


}
