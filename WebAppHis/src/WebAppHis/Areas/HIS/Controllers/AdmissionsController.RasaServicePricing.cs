using Common;
using Coravel.Invocable;
using Data;
using Entities.HIS;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Service;
using Stimulsoft.Report;
using System.ComponentModel;
using ViewModels;
 using ViewModels.HIS;
 using ViewModels.HIS.Views;


namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class AdmissionsController : BaseHisController
    {

        async Task<ServiceEvent> CreateServiceEventEntityChangeByRasa(ServiceEventViewmodel viewmodel ,AdmissionForServiceEventviewmodel admission)
        {
            var serviceEvent = new ServiceEvent();
            decimal insurer2Amount;
            decimal amount;
            decimal totalAmount;
            var insurer1Percent = 0;
            var insurer2Percent = 0;
            List<long> servieIds = new();
            servieIds.Add(viewmodel.MasterServiceId);

            serviceEvent.DentalDirection = viewmodel.DentalDirection;
            serviceEvent.ToothNo= viewmodel.ToothNo;
            serviceEvent.Qty = viewmodel.Qty;
            serviceEvent.MasterServiceId = viewmodel.MasterServiceId;
            serviceEvent.AdmissionId = admission.AdmissionId;
            var qty = viewmodel.Qty;
            var visitFamily = admission.VisitFamilyType == VisitFamilyType.Even ? 2 : 1;

            serviceEvent.VisitFamilyType = admission.VisitFamilyType == VisitFamilyType.Even ? VisitFamilyType.Even : null;
            viewmodel.InsurerId = admission.InsurerId;
            viewmodel.InsurerId2 = admission.InsurerId2;

            var priceList = await GetMasterServicePrice(servieIds, viewmodel.InsurerId, viewmodel.InsurerId2);
            if (priceList == null || !priceList.Any())
            {
                serviceEvent.Amount = decimal.Zero;
                serviceEvent.TotalAmount = decimal.Zero;
                serviceEvent.PayAmount = decimal.Zero;
                serviceEvent.PatientAmount = decimal.Zero;
                return serviceEvent;
            }

            _rasaServiceCode = priceList?.FirstOrDefault()?.RasaServiceCode ?? priceList?.FirstOrDefault()?.NationalCode;

            var azadPrice = priceList?.FirstOrDefault(f => f.InsurerId == 1 && f.ApplyDate <= admission.VisitDate)?.TotalAmount ?? 0;
            if (azadPrice == decimal.Zero)
                azadPrice = priceList?.OrderByDescending(o => o.ApplyDate)?.FirstOrDefault(f => f.InsurerId == 1)?.TotalAmount ?? 0;

            var ins1Price = priceList?.FirstOrDefault(f => f.InsurerId == admission.InsurerId && f.ApplyDate <= admission.VisitDate)?.TotalAmount ?? 0;
            if (ins1Price == decimal.Zero)
                ins1Price = priceList?.OrderByDescending(o => o.ApplyDate)?.FirstOrDefault(f => f.InsurerId == admission.InsurerId)?.TotalAmount ?? 0;

            var ins2Price = admission.InsurerId2 != 1 ? (priceList?.FirstOrDefault(f => f.InsurerId == admission.InsurerId2 && f.ApplyDate <= admission.VisitDate)?.TotalAmount ?? 0) : 0;
            if (ins2Price == decimal.Zero)
                ins2Price = admission.InsurerId2 != 1 ? (priceList?.OrderByDescending(o => o.ApplyDate)?.FirstOrDefault(f => f.InsurerId == admission.InsurerId2)?.TotalAmount ?? 0) : 0;

            var ins1Diffrence = priceList?.FirstOrDefault(f => f.InsurerId == admission.InsurerId)?.HasDiffrence ?? false;
            var ins2Diffrence = priceList?.FirstOrDefault(f => f.InsurerId == admission.InsurerId2)?.HasDiffrence ?? false;

            #region سرویس آزاد
            if (admission.InsurerId == 1 && admission.InsurerId2 == 1)
            {
                amount = azadPrice / visitFamily;
                totalAmount = amount * qty;

                serviceEvent.Amount = amount;
                serviceEvent.TotalAmount = totalAmount;
                serviceEvent.PayAmount = totalAmount;
                serviceEvent.PatientAmount = totalAmount;
                return serviceEvent;
            }

            #endregion
            if (ins1Diffrence&&ins2Diffrence)
            {
                amount = azadPrice;
                insurer2Amount = ins2Price;
            }
            else
            if (ins1Diffrence&&!ins2Diffrence)
            {
                amount = ins2Price;
                insurer2Amount = ins2Price;
            }
            else
            {
                amount = ins1Price;
                insurer2Amount = decimal.Zero;

            }
            amount = (int)(amount / visitFamily);
            totalAmount = amount * qty;

            var hasStar = priceList?.FirstOrDefault(w => w.InsurerId == viewmodel.InsurerId)?.HasStar ?? false;
            var insuranceBoxId = priceList?.FirstOrDefault(w => w.InsurerId == viewmodel.InsurerId)?.InsuranceBoxId ?? 1;
           decimal insurer1Amount = (int)(ins1Price / visitFamily);
            if (hasStar)
            {
                if (insuranceBoxId == 3 || insuranceBoxId == 4 || insuranceBoxId == 5)
                    insurer1Amount = 0;
            }

            if (priceList?.FirstOrDefault(w => w.InsurerId == viewmodel.InsurerId)?.IsDiffrentInsurerPercent == true)
                insurer1Percent = priceList?.FirstOrDefault(w => w.InsurerId == viewmodel.InsurerId).DiffrentInsurerPercent ?? 0;
            else if (admission.InsurerType1 == InsurerType.SocialInsurerPrice || admission.InsurerType1 == InsurerType.NoneInsurer)
            {
                var defaultInsurerPercentage = priceList?.FirstOrDefault(f => f.InsurerId == viewmodel.InsurerId)?.OutPatientPercentage ?? 0;
                insurer1Percent = admission.Insurer1Percent != defaultInsurerPercentage ? admission.Insurer1Percent : defaultInsurerPercentage;
            }
            else
                insurer1Percent = priceList?.FirstOrDefault(w => w.InsurerId == viewmodel.InsurerId)?.OutPatientPercentage ?? 0;

            decimal insurer1TotalAmount = admission.InsurerId == 1 ? 0 : insurer1Amount * qty;

            decimal insurer1ShareAmount = admission.InsurerId == 1 ? 0 : (int)(insurer1TotalAmount * insurer1Percent / 100);

            insurer2Amount = (int)(insurer2Amount / visitFamily);
            decimal insurer2TotalAmount = insurer2Amount * qty;
            insurer2Percent = admission.Insurer2Percent;

            decimal insurer2ShareAmount;

            if (ins2Price > 0)
                insurer2ShareAmount = (int)((((totalAmount - insurer1ShareAmount) * insurer2Percent / 100) < 0 ? 0 : ((totalAmount - insurer1ShareAmount) * insurer2Percent / 100)));
            else
                insurer2ShareAmount = (int)(insurer2TotalAmount * insurer2Percent / 100 < 0 ? 0 : insurer2TotalAmount * insurer2Percent / 100);

            var naKhaleshBimeh2 = ((totalAmount - insurer1ShareAmount) < 0 ? 0 : (totalAmount - insurer1ShareAmount));
            insurer2ShareAmount = insurer2ShareAmount >= naKhaleshBimeh2 ? naKhaleshBimeh2 : insurer2ShareAmount;
            decimal payAmount = (((totalAmount - (insurer1ShareAmount + insurer2ShareAmount)) < 0 ? 0 : (totalAmount - (insurer1ShareAmount + insurer2ShareAmount))));

            serviceEvent.IsNotCoverdByInsurer1 = (insurer1ShareAmount != 0) ? null : false; ;
            serviceEvent.IsNotCoverdByInsurer2 = (insurer2ShareAmount != 0) ? null : false; ;
            serviceEvent.Amount = amount;
            serviceEvent.TotalAmount = totalAmount;
            serviceEvent.Insurer1Amount = (insurer1Amount != 0) ? insurer1Amount : null; ;
            serviceEvent.Insurer1TotalAmount = (insurer1TotalAmount != 0) ? insurer1TotalAmount : null; ;
            serviceEvent.Insurer1ShareAmount = (insurer1ShareAmount != 0) ? insurer1ShareAmount : null;
            serviceEvent.Insurer1Percent = insurer1Percent;
            serviceEvent.PatientAmount = insurer1TotalAmount - insurer1ShareAmount;
            serviceEvent.Insurer2Amount = (insurer2Amount != 0) ? insurer2Amount : null; ;
            serviceEvent.Insurer2TotalAmount = (insurer2TotalAmount != 0) ? insurer2TotalAmount : null; ;
            serviceEvent.Insurer2ShareAmount = (insurer2ShareAmount != 0) ? insurer2ShareAmount : null; ;
            serviceEvent.Insurer2Percent = ((insurer2Percent == 0) ? null : insurer2Percent);
            serviceEvent.PayAmount = payAmount;

            return serviceEvent;
        }


        private async Task<bool> IsGetServiceToday(string nationalCode)
        {
            var model = await _context.Admissions.Where(w=>w.VisitDate== DateTime.Today).Include(i=>i.Locations).Where(w=>w.Locations.ParentLocationID == GetParentLocationIdFromSession()).Include(i=>i.Patients).Where(w=> w.Patients.NationalCode==nationalCode).ToListAsync();
            return false;
        }
      
#if LEGACY_MODEL
        public async Task<string> RasaRegisterCostServices(long id, ViewModels.HIS.ServiceModel model)
        {
     


            var patientId = GetPatientIdFromSession();
            if (patientId == null && !(await CheckHasAccess("HIS", "Admissions", "Add") || await CheckHasAccess("HIS", "Admissions", "AddForOldPatient")))
                return Common.Utility.ToJson(new { IsSuccess = false, Message = "ثبت نام ندارید" });


            var Entity = await _context.Admissions.Include(i=>i.RefAdmission)
                .Include(i => i.Patients).Where(w => w.AdmissionId == id).FirstOrDefaultAsync();

            if (Entity == null)
                return Common.Utility.ToJson(new { IsSuccess = false, Message = "بستری وجود ندارد" });

            if (Entity.Patients == null)
                return Common.Utility.ToJson(new { IsSuccess = false, Message = "بیمار وجود ندارد" });

            var ser = new ServiceEvent();
            bool isTimeLimit = false;
            var rasaHelaper = new RasaHelper(_context);
            var serviceEventViewmodel = new ViewModels.HIS.ServiceEventViewmodel()
            {
                AdmissionId = id,
                MasterServiceId = model.MasterServiceId,
                DentalDirection = model.DentalDirection,
                ToothNo = model.ToothNo,
                Qty = model.Qty,
                MismatchServiceAccept = model.MismatchServiceAccept,
                ServiceId = id
            };
            var admission = new AdmissionForServiceEventviewmodel()
            {
                AdmissionId = Entity.AdmissionId,
                InsuranceId = (int)Entity.InsurerTypeInsurance,
                InsurerTypeInsurance = Entity.InsurerTypeInsurance,
                InsurerType1 = Entity.InsurerType1,
                InsurerId = Entity.InsurerId,
                InsurerId2 = Entity.InsurerId2,
                Insurer1Percent = Entity.Insurer1Percent,
                Insurer2Percent = Entity.Insurer2Percent,
                VisitDate = Entity.VisitDate,
                VisitFamilyType = Entity.VisitFamilyType,
            };
            ser = await CreateServiceEventEntityChangeByRasa(serviceEventViewmodel, admission);


            if (!ser.Qty.HasValue || ser.Qty.Value == 0)
                return Common.Utility.ToJson(new { Message = "تعداد خدمت جواب داده نشده است" });

            if(ser.Amount==0|| ser.Amount==null)
                return Common.Utility.ToJson(new { Message = "مبلغ خدمت صفر است" });

            var rasa = await rasaHelaper.RasaInsertUpdateDeleteAsync(admission, ser, isTimeLimit, _userId);

            return $"پاسخ سامانه راسا ، کد پیگیری : {rasa.code} - {rasa.message}";
        }
#endif
    }
}
