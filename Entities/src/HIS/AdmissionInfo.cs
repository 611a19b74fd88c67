/*
 * Holds letter, session, next-visit and mission data for one or more admissions through the
 * Admission collection. Its fields largely match AdmissionInformations, but that class points to a
 * single admission and adds place of service and car. The key is named AdmissionInfoId, which fits
 * the EF Core naming convention for this class. No property in Admission.cs refers back to this
 * type.
 */
using static DateCoordinatorForReport;
using Entities.BaseEntities;
using System;
using System.Collections.Generic;

namespace Entities.HIS
{
    public class AdmissionInfo : BaseEntity
    {
        public long AdmissionInfoId { get; set; }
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

        public ICollection<Admission> Admission { get; set; }
        public int? JanbazOfficeID { get; set; }
        public JanbazOffice JanbazOffice { get; set; }
        /// <summary>
        /// MissionQty and the kilometre readings are nullable ints, so they may be left unset on
        /// records that are not trips.
        /// </summary>
        public int? MissionQty { get; set; }
        public int? StartKM { get; set; }
        public int? EndKM { get; set; }
        public string? StartPoint { get; set; }
        public string? EndPoint { get; set; }


    }
}
