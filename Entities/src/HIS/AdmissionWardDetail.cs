/*
 * Records one stay of an admission in a bed, from StartDate to an optional EndDate. An admission
 * can have several such rows through Admission.AdmissionWardDetails.
 */
using Entities.BaseEntities;
using Entities.LocationsEntities;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Entities.HIS
{
    public class AdmissionWardDetail : BaseEntity, IPupDataEntity<long?>
    {
        public long Id { get; set; }
        public long AdmissionId { get; set; }
        public Admission Admission { get; set; }
        [MaxLength(100)]
        public string? RoomName { get; set; }
        public int BedId { get; set; }
        /// <summary>
        /// The bed navigation is typed as Locations and keyed by BedId, so beds are stored as
        /// Locations rows.
        /// </summary>
        public Locations Beds { get; set; }
        [Description("تاریخ ورود به بخش")]
        public DateTime StartDate { get; set; }
        [Description("تاریخ خروج از بخش")]
        public DateTime? EndDate { get; set; }
        public DateTime? PupDateTime { get; set; }
        public DateTime? PushedDateTime { get; set; }
        public long? BaseTableTraceId { get; set; }
        public string? ClientName { get; set; }//نام کلاینتی که ایجاد کرده
    }
}
