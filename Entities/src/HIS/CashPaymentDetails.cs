/*
 * Records one card-terminal transaction for an admission: identifiers, response code and text,
 * trace and reference numbers, state, amounts, terminal versions and masked card data. Both
 * AdmissionId and CashId are required, so each row belongs to one admission and one Cash.
 */
using Entities.BaseEntities;
using System;

namespace Entities.HIS
{
    public class CashPaymentDetails : BaseEntity
    {
        public long Id { get; set; }
        public string? NationalCode { get; set; }
        public long AdmissionId { get; set; }
        public Admission Admission { get; set; }
        public string? Identifier { get; set; }
        public string TerminalID { get; set; }
        public string TransactionType { get; set; }
        public string? AccountType { get; set; }
        public DateTime CreateOn { get; set; }
        public string? CreateBy { get; set; }
        public string? ResponseCode { get; set; }
        public string ResponseDescription { get; set; }
        public string? TraceNumber { get; set; }
        public string? ResNum { get; set; }
        public string? RRN { get; set; }
        /// <summary>
        /// State is stored as a plain int, with its text kept separately in StateDescription.
        /// </summary>
        public int State { get; set; }
        public string? StateDescription { get; set; }
        /// <summary>
        /// Amount and AffectiveAmount are strings, not numbers, so any arithmetic on them requires
        /// parsing first.
        /// </summary>
        public string Amount { get; set; }
        public string? AffectiveAmount { get; set; }
        public string? PosAppVersion { get; set; }
        public string? PosProtocolVersion { get; set; }
        public string? CardHashNumber { get; set; }
        public string? CardMaskNumber { get; set; }
        /// <summary>
        /// LocationId is a nullable int with no navigation property here.
        /// </summary>
        public int? LocationId { get; set; }
        public long CashId { get; set; }
        public Cash Cash { get; set; }


    }
}
