using Data;
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Service.HisRepository.Interfaces;
using ViewModels.HIS;

namespace Service.HisRepository
{
    public class BillingAccountRepository(PortalDbContext context) : IBillingAccountRepository
    {
        public async Task<CashierDiscountViewmodel> GetSumBillingAccountByAdmissionId(long admissionId)
        {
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
            if (account != null)
                account.Mandeh = account.PayAmounts - account.PaidAmounts - account.DiscountAmounts;
            return account;
        }
    
        public async Task<decimal> CheckIndebtedPatientByNationalCode(string nationalCode, int parentLocationId, long admissionId)
        {
            var balances = await context.Admissions.AsNoTracking()
                .Where(w => w.Patients.NationalCode == nationalCode && w.IsActive && w.Id != admissionId
                            && (w.LocationID == parentLocationId || w.Locations.ParentLocationID == parentLocationId))
                .Select(s => (s.ServiceEvents.Where(w => w.IsActive).Sum(c => (decimal?)c.PayAmount) ?? 0)
                             - (s.BillingAccounts.Where(w => w.IsActive && w.CashOperationType == CashOperationType.Income).Sum(c => (decimal?)c.Amount) ?? 0)
                             + (s.BillingAccounts.Where(w => w.IsActive && w.CashOperationType == CashOperationType.Refund).Sum(c => (decimal?)c.Amount) ?? 0)
                             - (s.BillingAccounts.Where(w => w.IsActive && w.CashOperationType == CashOperationType.Discount).Sum(c => (decimal?)c.Amount) ?? 0))
                .ToListAsync();
            return balances.Where(w => w > 0).Sum();
        }
    }
}
