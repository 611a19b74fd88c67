/*
 * Lookup of admission reasons that Admission.AdmissionReasonID refers to. It also carries a code,
 * a letter, a type and a standard flag, and it is linked to turn-rating records.
 */
using Entities.BaseEntities;
using Entities.LocationsEntities;
using System.Collections.Generic;
using System.ComponentModel;

namespace Entities.HIS
{
    /// <summary>
    /// علت مراجعه
    /// </summary>
    [Description("دلیل مراجعه")]
    public class AdmissionReason : BaseEntity
    {

        public int Id { get; set; }
        public string? ReasonName { get; set; }
        public string? Code { get; set; }
        public string? Letter { get; set; }
        public AdmissionReasonType? ReasonType { get; set; }
        public bool? IsStandardReason { get; set; }

        public ICollection<Admission> Admissions { get; set; }
        /// <summary>
        /// LocationID is nullable, so a reason does not have to belong to a location.
        /// </summary>
        public int? LocationID { get; set; }
        public Locations Locations { get; set; }
        public ICollection<TurnRatingReception> TurnRatingReception { get; set; }//اضافه شده مربوط به رتبه بندی نوبت
    }
}
