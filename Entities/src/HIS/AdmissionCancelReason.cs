/*
 * Lookup of cancellation reasons; Admissions lists every admission whose CancelReasonID points to
 * this row.
 */
using Entities.BaseEntities;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Entities.HIS
{
    /// <summary>
    /// Cancel reason
    /// </summary>
    public class AdmissionCancelReason : BaseEntity
    {
        [Key]
        public int Id { get; set; }
        public string CancelReaseonName { get; set; }
        public ICollection<Admission> Admissions { get; set; }
    }
}
