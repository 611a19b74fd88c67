using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using Entities.LocationsEntities;

namespace Entities.HIS
{
    /// <summary>
    /// جزئیات خدمت
    /// </summary>
    [Description("جزئیات خدمت")]
    public class MasterServiceDetail : BaseEntities.BaseEntity
    {
        /// <summary>
        /// Per-location settings of a service; one service can have a detail row for each location.
        /// </summary>
        [Key]
        public long Id { get; set; }
        /// <summary>
        /// تعداد روزانه مجاز سیستمی
        /// </summary>
        public int DailyAllowedNumber { get; set; }

        /// <summary>
        /// کد خصوصی
        /// </summary>
        public int PrivateCode { get; set; }

        /// <summary>
        /// جلوگیری از اضافه شدن بیش از تعداد مجاز
        /// </summary>
        public bool PreventToAddOverDailyAllowed { get; set; }

        /// <summary>
        /// Service these settings apply to.
        /// </summary>
        public long MasterServiceId { get; set; }
        public MasterService MasterService { get; set; }

        /// <summary>
        /// Location these settings apply to; the pair with MasterServiceId identifies the setting,
        /// though no unique index is declared here.
        /// </summary>
        public int LocationId { get; set; }
        public Locations Locations { get; set; }
    }
}
