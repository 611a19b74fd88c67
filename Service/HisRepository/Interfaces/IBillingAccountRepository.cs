using ViewModels.HIS;

namespace Service.HisRepository.Interfaces
{
    public interface IBillingAccountRepository
    {
        /// <summary>
        /// An admission's account: what its active services cost the patient (PayAmounts), what
        /// the patient paid less the refunds (PaidAmounts), the discounts, and the balance
        /// (Mandeh); null when there is no such admission.
        /// </summary>
        Task<CashierDiscountViewmodel> GetSumBillingAccountByAdmissionId(long admissionId);

        /// <summary>
        /// What a patient (by national code) still owes on the other active admissions in the
        /// centre's wards: their balances added up, 0 when nothing is owed.
        /// </summary>
        Task<decimal> CheckIndebtedPatientByNationalCode(string nationalCode, int parentLocationId, long admissionId);
    }
}
