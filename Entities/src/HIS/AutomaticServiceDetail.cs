/*
 * One line of an automatic service set: a required MasterService with a quantity, and an optional
 * second MasterService.
 */
using Entities.BaseEntities;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Entities.HIS
{
    [Description("جزئیات سرویس خودکار")]
    public class AutomaticServiceDetail : BaseEntity
    {
        public int Id { get; set; }
        public int AutomaticServiceId { get; set; }
        public AutomaticService AutomaticService { get; set; }
        public long MasterServiceId { get; set; }
        public MasterService MasterService { get; set; }
        /// <summary>
        /// Qty is decimal, so fractional quantities such as 0.5 can be stored.
        /// </summary>
        public decimal Qty { get; set; }
        public long? MasterServiceRelatedId { get; set; }
        public MasterService MasterServiceRelated { get; set; }

    }
}
