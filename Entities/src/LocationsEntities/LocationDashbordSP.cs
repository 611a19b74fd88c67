/*
 * Describes one dashboard data source: a stored procedure name or query text on a given database
 * host and database. The source is tied to a location and to a dashboard report.
 */
using System.ComponentModel;
using Entities.BaseEntities;
using static DateCoordinatorForReport;
using Entities.ReportsEntities;

namespace Entities.LocationsEntities;

[Description("StoredProcedure های داشبورد")]
public class LocationDashbordSP : BaseEntity
{
    public int ProcedureID { get; set; }

    public string IPAddress { get; set; }

    public string DbName { get; set; }
    /// <summary>
    /// Both the user name and the password are nullable, so a row may carry no database
    /// credentials.
    /// </summary>
    public string? DbUserName { get; set; }

    public string? DbPassword { get; set; }

    public string ProcedureName { get; set; }

    public string StringQuery { get; set; }

    public ReportCalendarTypesParameter CalendarType { get; set; }
    /// <summary>
    /// Flags a third parameter; its title and value are nullable, so rows without one leave them
    /// empty.
    /// </summary>
    public bool IsRequireParam3 { get; set; }
    public string? Param3Title { get; set; }
    public string? Param3Value { get; set; }

    public int LocationID { get; set; }
    public Locations locations { get; set; }
    public int ParentReportId { get; set; }
    public int ReportId { get; set; }
    public DashboardReportCategory DashboardReportCategory { get; set; }
}
