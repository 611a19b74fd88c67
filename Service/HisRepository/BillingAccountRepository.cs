/*
 * Computes admission balances in the database from two sources: active service events give what
 * the patient owes (PayAmount), and active billing rows give income, refunds and discounts. Every
 * sum is taken as a nullable decimal with ?? 0, so an admission with no rows counts as 0. The
 * balance (Mandeh) is owed − (income − refund) − discount. For example, owing 1,000 with 700 paid,
 * 100 refunded and 50 discounted gives 1000 − 600 − 50 = 350. The methods differ only in scope:
 * one admission, a patient's other admissions at a centre, or a centre's indebted admissions.
 */
using Common.Utilities;
using Data;
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Service.HisRepository.Interfaces;
using ViewModels.HIS;
using ViewModels.HisApi;

namespace Service.HisRepository
{
    public class BillingAccountRepository(PortalDbContext context) : IBillingAccountRepository
    {
        public async Task<CashierDiscountViewmodel> GetSumBillingAccountByAdmissionId(long admissionId)
        {
            // PaidAmounts here is net of refunds, so Mandeh below subtracts it directly.
            var account = await context.Admissions.AsNoTracking()
                .Where(w => w.Id == admissionId)
                .Select(s => new CashierDiscountViewmodel
                {
                    AdmissionId = s.Id,
                    FullName = s.Patients.FirstName + " " + s.Patients.LastName,
                    NationalCode = s.Patients.NationalCode,
                    LocationId = s.LocationID,
                    LocationName = s.Locations.LocationName,
                    PayAmounts = s.ServiceEvents.Where(w => w.IsActive).Sum(c => (decimal?)c.PayAmount) ?? 0,
                    PaidAmounts = (s.BillingAccounts.Where(w => w.IsActive && w.CashOperationType == CashOperationType.Income).Sum(c => (decimal?)c.Amount) ?? 0)
                                  - (s.BillingAccounts.Where(w => w.IsActive && w.CashOperationType == CashOperationType.Refund).Sum(c => (decimal?)c.Amount) ?? 0),
                    DiscountAmounts = s.BillingAccounts.Where(w => w.IsActive && w.CashOperationType == CashOperationType.Discount).Sum(c => (decimal?)c.Amount) ?? 0
                }).FirstOrDefaultAsync();
            // Mandeh is computed in memory after the query; the result is null when no admission
            // has that Id.
            if (account != null)
                account.Mandeh = account.PayAmounts - account.PaidAmounts - account.DiscountAmounts;
            return account;
        }
    
        public async Task<decimal> CheckIndebtedPatientByNationalCode(string nationalCode, int parentLocationId, long admissionId)
        {
            // Covers the patient's active admissions at the centre and its direct children,
            // excluding the admission in hand.
            var balances = await context.Admissions.AsNoTracking()
                .Where(w => w.Patients.NationalCode == nationalCode && w.IsActive && w.Id != admissionId
                            && (w.LocationID == parentLocationId || w.Locations.ParentLocationID == parentLocationId))
                .Select(s => (s.ServiceEvents.Where(w => w.IsActive).Sum(c => (decimal?)c.PayAmount) ?? 0)
                             - (s.BillingAccounts.Where(w => w.IsActive && w.CashOperationType == CashOperationType.Income).Sum(c => (decimal?)c.Amount) ?? 0)
                             + (s.BillingAccounts.Where(w => w.IsActive && w.CashOperationType == CashOperationType.Refund).Sum(c => (decimal?)c.Amount) ?? 0)
                             - (s.BillingAccounts.Where(w => w.IsActive && w.CashOperationType == CashOperationType.Discount).Sum(c => (decimal?)c.Amount) ?? 0))
                .ToListAsync();
            // Only positive balances are added, so a credit on one admission never offsets a debt
            // on another. For example, balances 300, −200 and 0 give 300. The result is 0 when
            // there are none.
            return balances.Where(w => w > 0).Sum();
        }

        public async Task<BillingAccountViewmodelApi> GetBillingAccountByNationalCodeApi(string nationalCode, long admissionId)
        {
            // Both the Id and the national code must match, so a national code of another patient
            // returns null.
            var account = await context.Admissions.AsNoTracking()
                .Where(w => w.Id == admissionId && w.Patients.NationalCode == nationalCode)
                .Select(s => new BillingAccountViewmodelApi
                {
                    AdmissionId = s.Id,
                    FullName = s.Patients.FirstName + " " + s.Patients.LastName,
                    FirstName = s.Patients.FirstName,
                    LastName = s.Patients.LastName,
                    NationalCode = s.Patients.NationalCode,
                    LocationId = s.LocationID,
                    LocationName = s.Locations.LocationName,
                    TotalAmount = s.ServiceEvents.Where(w => w.IsActive).Sum(c => (decimal?)c.TotalAmount) ?? 0,
                    Insurer1TotalAmount = s.ServiceEvents.Where(w => w.IsActive).Sum(c => c.Insurer1TotalAmount) ?? 0,
                    Insurer1ShareAmount = s.ServiceEvents.Where(w => w.IsActive).Sum(c => c.Insurer1ShareAmount) ?? 0,
                    Insurer2ShareAmount = s.ServiceEvents.Where(w => w.IsActive).Sum(c => c.Insurer2ShareAmount) ?? 0,
                    PayAmounts = s.ServiceEvents.Where(w => w.IsActive).Sum(c => (decimal?)c.PayAmount) ?? 0,
                    PaidAmounts = s.BillingAccounts.Where(w => w.IsActive && w.CashOperationType == CashOperationType.Income).Sum(c => (decimal?)c.Amount) ?? 0,
                    RefundAmount = s.BillingAccounts.Where(w => w.IsActive && w.CashOperationType == CashOperationType.Refund).Sum(c => (decimal?)c.Amount) ?? 0,
                    DiscountAmounts = s.BillingAccounts.Where(w => w.IsActive && w.CashOperationType == CashOperationType.Discount).Sum(c => (decimal?)c.Amount) ?? 0,
                    Insurer1ClaimNumber = s.Insurer1ClaimNumber,
                    Insurer2ClaimNumber = s.Insurer2ClaimNumber,
                    MaxCreditInsurer1 = s.MaxCreditInsurer1,
                    MaxCreditInsurer2 = s.MaxCreditInsurer2
                }).FirstOrDefaultAsync();
            // PaidAmounts here is gross income, so the refund is added back separately; the
            // balance equals the one the other methods compute.
            if (account != null)
                account.Mandeh = account.PayAmounts - account.PaidAmounts + account.RefundAmount - account.DiscountAmounts;
            return account;
        }

        public async Task<List<CashierViewmodelApi>> GetIndebted(int locationId, int count)
        {
            // Every active admission of the centre and its direct children is loaded with its sums
            // before filtering in memory.
            var accounts = await context.Admissions.AsNoTracking()
                .Where(w => w.IsActive && (w.LocationID == locationId || w.Locations.ParentLocationID == locationId))
                .Select(s => new CashierViewmodelApi
                {
                    AdmissionId = s.Id,
                    FullName = s.Patients.FirstName + " " + s.Patients.LastName,
                    NationalCode = s.Patients.NationalCode,
                    LocationId = s.LocationID,
                    LocationName = s.Locations.LocationName,
                    PersianDateIn = s.DateIn.ConvertMiladiToShamsi("yyyy/MM/dd"),
                    DateIn = s.DateIn.ToString("yyyy-MM-dd HH:mm"),
                    PayAmounts = s.ServiceEvents.Where(w => w.IsActive).Sum(c => (decimal?)c.PayAmount) ?? 0,
                    PaidAmounts = (s.BillingAccounts.Where(w => w.IsActive && w.CashOperationType == CashOperationType.Income).Sum(c => (decimal?)c.Amount) ?? 0)
                                  - (s.BillingAccounts.Where(w => w.IsActive && w.CashOperationType == CashOperationType.Refund).Sum(c => (decimal?)c.Amount) ?? 0),
                    RefundAmounts = s.BillingAccounts.Where(w => w.IsActive && w.CashOperationType == CashOperationType.Refund).Sum(c => (decimal?)c.Amount) ?? 0,
                    DiscountAmounts = s.BillingAccounts.Where(w => w.IsActive && w.CashOperationType == CashOperationType.Discount).Sum(c => (decimal?)c.Amount) ?? 0
                })
                .ToListAsync();
            foreach (var account in accounts)
                account.Mandeh = account.PayAmounts - account.PaidAmounts - account.DiscountAmounts;
            // The count applies after filtering to debtors, newest admission Id first; a count of
            // 0 or less returns an empty list.
            return accounts.Where(w => w.Mandeh > 0).OrderByDescending(o => o.AdmissionId).Take(count).ToList();
        }
    }
}
