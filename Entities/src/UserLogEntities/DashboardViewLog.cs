/*
 * Logs one dashboard view as a form name with optional report and location ids, stored beside
 * those items' names as text. It extends BaseEntity and uses a long key.
 */
using Entities.BaseEntities;
using System.ComponentModel.DataAnnotations;

namespace Entities.UserLogEntities
{
    public class DashboardViewLog : BaseEntity
    {
        public long Id { get; set; }
        public string FormName { get; set; }
        public int? ReportId { get; set; }
        public int? LocationId { get; set; }
        public string LocationName { get; set; }
        public string ReportName { get; set; }

    }
}
