/*
 * Holds letter, session, next-visit and mission details for one admission. The required
 * AdmissionId ties it to that admission, which keeps a matching AdmissionInformations navigation
 * keyed by AdmissionInfoId. It can optionally reference a JanbazOffice and a Car for trip records.
 */
using Entities.BaseEntities;
using System;

namespace Entities.HIS
{
    public class AdmissionInformations : BaseEntity
    {
        public long Id { get; set; }
        public string? Recepiant { get; set; }
        public DateTime InfoStartDate { get; set; }
        public DateTime? InfoEndDate { get; set; }
        public TimeSpan? InfoStartTime { get; set; }
        public TimeSpan? InfoEndTime { get; set; }
        public string? SessionQty { get; set; }
        public bool? HasNeedNextVisit { get; set; }
        public DateTime? NextVisitDate { get; set; }
        public string Title { get; set; }
        public string? LetterSigner { get; set; }
        public string? SignerTitle { get; set; }
        public string LetterNo { get; set; }
        public DateTime? LetterDate { get; set; }
        public DateTime? CompleteDate { get; set; }
        public bool? IsComplete { get; set; }
        public string? BonyadCertNo { get; set; }
        public string? PlaceOfServices { get; set; }// جایگاه انجام خدمات در محل و برون مایه
        /// <summary>
        /// AdmissionId is a non-nullable long, so a record cannot be saved without its admission.
        /// </summary>
        public long AdmissionId { get; set; }
        public Admission Admissions { get; set; }
        public int? JanbazOfficeId { get; set; }
        public JanbazOffice JanbazOffice { get; set; }
        public int? MissionQty { get; set; }
        /// <summary>
        /// The start and end kilometre readings are separate nullable ints; nothing here checks
        /// that EndKM is at least StartKM.
        /// </summary>
        public int? StartKM { get; set; }
        public int? EndKM { get; set; }
        public string? StartPoint { get; set; }
        public string? EndPoint { get; set; }
        public int? CarId { get; set; }
        public Car Car { get; set; }
    }
}
