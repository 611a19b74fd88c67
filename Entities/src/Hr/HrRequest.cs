/*
 * A staff request of a given type and status, holding payroll name and national code, amount,
 * installment count and salary, the requesting user and a location. It records who viewed and
 * printed the request and when.
 */
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using Entities.BaseEntities;
using System.ComponentModel;

namespace Entities.Hr
{

    /// <summary>
    /// درخواست پرسنلی
    /// </summary>
    [Description("درخواست از منابع انسانی")]
    public class HrRequest : BaseEntity
    {

        public int Id { get; set; }
        public string? Title { get; set; }
        public HrRequestType HrRequestType { get; set; }
        public HrRequestStatusType HrRequestStatusType { get; set; }
        public string? PayRollFullName { get; set; }
        public string? PayRollNationalCode { get; set; }
        public int Installments { get; set; }
        /// <summary>
        /// Amount and Salary are doubles, not decimals; Installments is a required int.
        /// </summary>
        public double Amount { get; set; }
        public double? Salary { get; set; }
        public string? UserId { get; set; }
        public User? User { get; set; }
        /// <summary>
        /// Viewing and printing are each tracked as a nullable date paired with the name of the
        /// user who did it.
        /// </summary>
        public DateTime? ViewedDate { get; set; }
        public string? ViewedBy { get; set; }
        public DateTime? PrintDate { get; set; }
        public string? PrintBy { get; set; }
        public int LocationId { get; set; }
        public Locations? Locations { get; set; }


    }
}
