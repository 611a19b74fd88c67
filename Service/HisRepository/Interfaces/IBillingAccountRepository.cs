using ViewModels.HIS;
using ViewModels.HisApi;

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

        /// <summary>
        /// The account of an admission of the patient with this national code, for the API: the
        /// patient, the ward, the amounts of its active services and payments and the balance
        /// (Mandeh); null when the admission is not that patient's.
        /// </summary>
        Task<BillingAccountViewmodelApi> GetBillingAccountByNationalCodeApi(string nationalCode, long admissionId);

        /// <summary>
        /// The debtors of a location (the location or its wards): the active admissions whose
        /// balance is above 0, newest first, at most count of them.
        /// </summary>
        Task<List<CashierViewmodelApi>> GetIndebted(int locationId, int count);
    }
}
