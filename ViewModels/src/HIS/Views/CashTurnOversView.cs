/*
 * Flat read model of one cash movement. It holds the amount, the payment and operation codes with
 * their names, the location and parent location, the inserting and updating users, and the
 * admission and patient the movement belongs to.
 */
namespace ViewModels.HIS.Views
{
    public class CashTurnOversView
    {
        /// <summary>
        /// Non-nullable, so a row always carries a value, 0 included.
        /// </summary>
        public decimal Amount { get; set; }
        public int PaymentType { get; set; }
        public int LocationId { get; set; }
        public string UserName { get; set; }
        public string InserterFullName { get; set; }
        public string LocationName { get; set; }
        public string LocationDisplayName { get; set; }
        public string UserId { get; set; }
        public int CashOperationType { get; set; }
        public string PaymentTypeName { get; set; }
        public string CashOperationTypeName { get; set; }
        public string ParentLocationDisplayName { get; set; }
        public string ParentLocationName { get; set; }
        public Nullable<int> ParentLocationID { get; set; }
        public string UpdaterFullName { get; set; }
        public string InsertedBy { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime InsertDate { get; set; }
        public Nullable<DateTime> UpdateDate { get; set; }
        public string PInsertDate { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// AdmissionId is required while CashId is a nullable long, so a movement can exist without
        /// a cash id.
        /// </summary>
        public long AdmissionId { get; set; }
        public Nullable<long> CashId { get; set; }
        public string NationalCode { get; set; }
    }
}
