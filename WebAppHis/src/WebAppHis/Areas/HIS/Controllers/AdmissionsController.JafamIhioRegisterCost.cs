/*
 * Registers an admission's billed services with one of two insurer web services and returns the
 * outcome as a JSON-serialized RegisterCostService. Both actions load the admission with its
 * service events, stop early with a coded message when it is missing or has no billed amount, then
 * fetch the insurer's web-service settings through HasWebService. The first sends a prescription
 * built from every service event through _bmiRepository. The second prices a single visit through
 * _ihio, rewrites the service amounts from that price, then registers a reception and stores the
 * returned code as the claim number.
 */
using System.Text.Json;
using Entities.HIS;
using Microsoft.AspNetCore.Mvc;
using AutoMapper;
using Data;
using Microsoft.AspNetCore.Cors;
using Microsoft.EntityFrameworkCore;
using System.Security.Cryptography;
using Common;
using static Common.ComonEnums;
using Common.Utilities;
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Session;
using ViewModels.HIS;
using ViewModels.Identity;
using Service.IhioService.IHIO_hrx;
using Service.BmiHealthService;
using ViewModels.HIS.BmiHealthService;
using ViewModels.HIS.HisAdmin;

namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class AdmissionsController : BaseHisController
    {
        /// <summary>
        /// Early rejections here pass 1 as the third RegisterCostService argument, while the
        /// repository result below counts as success when IsSuccess is 0.
        /// </summary>
        public async Task<string> JafamRegisterCostServices(long id)
        {
            var admission = await _context.Admissions.Include(i => i.ServiceEvents).ThenInclude(t => t.MasterService).Include(i => i.Doctors).FirstOrDefaultAsync(f => f.Id == id);
            if (admission == null) return JsonSerializer.Serialize(new RegisterCostService("1", "خطا در خواندن داده ها", 1));
            if (!admission.ServiceEvents.Any()) return JsonSerializer.Serialize(new RegisterCostService("1", "خدمتی برای بیمار ثبت نشده است", 1));
            // Rejects admissions whose service events add up to less than 1, so a set of
            // zero-priced services never reaches the web service.
            if (admission.ServiceEvents.Sum(c => c.TotalAmount) < 1) return JsonSerializer.Serialize(new RegisterCostService("1", "هزینه ای برای بیمار ثبت نشده است", 1));
    var plId = GetParentLocationIdFromSession();
            // An admission with no InsurerID is looked up as insurer 1; a null result means no
            // web-service settings were found for it.
            var bmiService = await HasWebService(admission.InsurerID ?? 1);
            if (bmiService == null)
            {
                return JsonSerializer.Serialize(new RegisterCostService("1", " وب سرویس بانک ملی فعال نیست ", 1));
            }

            // When the doctor's DoctorFieldId is 1 or 5, RegistrationNo is sent as "*" instead of
            // the doctor's registration number.
            var educationLevelId = admission.Doctors.DoctorFieldId;
            var prescriptionType = BmiPrescriptionType.service_page;
            // The client carries the insurer's economic code, credentials and location code; the
            // cast on BmiLocationCode reads it as an int.
            var client = new ApiClient(bmiService.WebServiceEconomicCode, bmiService.WebServiceUserName, bmiService.WebServicePassword, (int)bmiService.BmiLocationCode);
            var vm = new SubmitPrescriptionViewmodel
            {
                prescription_code = admission.PrescriptionCode,
                BmiPrescriptionType = prescriptionType,
                BmiValidityType = BmiValidityType.Submit,
                Payment = admission.ServiceEvents.Any() ? Convert.ToInt32(admission.ServiceEvents.Sum(c => c.PayAmount)) : 0,
                RegistrationNo = (educationLevelId == 1
                 || educationLevelId == 5 ? "*" :
                admission.Doctors.RegisterationNo.ToString()),
                ServiceDate = admission.VisitDate.ToString("yyyy-MM-dd"),
                TotalPrice = admission.ServiceEvents.Any() ? Convert.ToInt32(admission.ServiceEvents.Sum(c => c.TotalAmount)) : 0,
                VisitDate = admission.VisitDate.ToString("yyyy-MM-dd")
            };
            // One item per service event, each taking its code from BmiServiceCode and falling
            // back to NationalCode when that is empty. Quantity and amounts are cast to int before
            // being turned into strings, so fractional parts are dropped, e.g. 150000.75 is sent
            // as "150000".
            var precItems = new List<BmiServiceItems>();
            foreach (var item in admission.ServiceEvents)
            {
                var pres = new BmiServiceItems()
                {
                    jc = item.MasterService.BmiServiceCode.IsNullOrEmpty() ? item.MasterService.NationalCode : item.MasterService.BmiServiceCode,
                    pn =  item.MasterService.ServiceName.IsNullOrEmpty() ? item.MasterService.DisplayServiceName : item.MasterService.ServiceName,
                    en = " ... ",
                    gc = item.MasterService.NationalCode,
                    cn = ((int)item.Qty).ToString(),
                    tp = ((int)item.TotalAmount).ToString(),
                    ep = ((int)item.PayAmount).ToString(),
                };

                precItems.Add(pres);
            }
            vm.PrescriptionItems = precItems;
        
            // Submits the header totals and the items together; the header's TotalPrice and
            // Payment are the sums of the same TotalAmount and PayAmount values sent per item.
            var info = _bmiRepository.InquiryOrRegisterCost(vm,client);

            if (info.IsSuccess == 0)
            {
                if (info.BmiObjectReturn != null)
                {
                    // On success the validation code is stored, behind a fixed prefix, as the
                    // claim number. Null-conditional access means a missing message yields the
                    // prefix alone.
                    admission.Insurer1ClaimNumber ="جافام : "+info.BmiObjectReturn?.message?.validation_code;
                     await _context.UpdateAsync(admission);
                }
                return JsonSerializer.Serialize(new RegisterCostService(info.Code, info.SuccessMessage, info.IsSuccess));
            }
            return JsonSerializer.Serialize(new RegisterCostService(info.Code, info.Message, info.IsSuccess));
        }

        public async Task<string> IhioRegisterCostServices(long id)
        {
            // Unlike the first action, these rejections pass 0 as the last argument and use
            // distinct codes "1" to "5" for the failure kind.
            if (id==0) return JsonSerializer.Serialize(new RegisterCostService("1", "خطا در خواندن داده ها", 0));
            var admission = await _context.Admissions
                .Include(i => i.Patients)
                .Include(i => i.ServiceEvents)
                .ThenInclude(t => t.MasterService)
                .ThenInclude(t => t.GroupCategory)
                .Include(i => i.Doctors)
                .ThenInclude(t => t.DoctorFieldCategory)
                .Include(i => i.Doctors)
                .ThenInclude(t => t.LocationsDoctors)
                .Include(i => i.Insurers)
                .FirstOrDefaultAsync(f => f.Id == id);
            if (admission == null) return JsonSerializer.Serialize(new RegisterCostService("1", "خطا در خواندن داده ها", 0));
            if (!admission.ServiceEvents.Any()) return JsonSerializer.Serialize(new RegisterCostService("2", "خدمتی برای بیمار ثبت نشده است", 0));
            if (admission.ServiceEvents.Sum(c => c.TotalAmount) < 1) return JsonSerializer.Serialize(new RegisterCostService("3", "هزینه ای برای بیمار ثبت نشده است", 0));
            int serviceCount = 0;
            var services = admission.ServiceEvents.ToList();
            // Every service event must belong to GroupCategoryId 1, and only one may exist. For
            // two group-1 events, the second raises serviceCount to 2 and the action returns
            // before any web call.
            foreach (var item in services)
            {
                var groupId = item.MasterService.GroupCategoryId;
                if (groupId != 1)
                {
                    return  JsonSerializer.Serialize(new RegisterCostService("1", "فقط اجازه ثبت ویزیت برای شما مقدور است", 0));
                }

                serviceCount += 1;

                if (serviceCount > 1)
                {
                    return JsonSerializer.Serialize(new RegisterCostService("1", "فقط یکبار ویزیت قابل ثبت برای هر مراجعه است", 0));
                }
            }

            var plId = GetParentLocationIdFromSession();

            var ihioService = await HasWebService(admission.InsurerID ?? 1);
            if (ihioService == null) return JsonSerializer.Serialize(new RegisterCostService("4", " وب سرویس 'بیمه سلامت' فعال نیست ", 0));
            if (admission.Insurers.InsuranceWebServiceType != InsuranceWebServiceType.Ihio) return JsonSerializer.Serialize(new RegisterCostService("4", " 'بیمه سلامت' برای این مراجعه کننده تعریف نشده است", 0));
            // The doctor's web-service ids come from the LocationsDoctors row whose LocationId
            // matches the admission's location. If no row matches, the ids are null and the checks
            // below return code "5".
            var ihioCpartyItemId = admission.Doctors.LocationsDoctors.FirstOrDefault(f=>f.LocationId== admission.LocationID)?.IhioCpartyItemId;
            var ihioPartnerId =  admission.Doctors.LocationsDoctors.FirstOrDefault(f => f.LocationId == admission.LocationID)?.IhioPartnerId;
            if (ihioPartnerId == null || ihioPartnerId == 0) return JsonSerializer.Serialize(new RegisterCostService("5", " شناسه پزشک در تنظیمات پزشکان وارد نشده است ", 0));
            var ihioCPartyId = admission.Doctors.LocationsDoctors.FirstOrDefault(f => f.LocationId == admission.LocationID)?.IhioCPartyId;
            if (ihioCPartyId == null || ihioCPartyId == 0) return JsonSerializer.Serialize(new RegisterCostService("5", " شناسه پزشک در تنظیمات پزشکان وارد نشده است ", 0));
        
            if (admission.Doctors.LocationsDoctors.FirstOrDefault(f => f.LocationId == admission.LocationID)?.IhioCpartyItemId != null)
            {
                var stringMsg = "";
                // Prices the doctor's configured item for the patient's national code with a
                // quantity of 1. Its result is only applied when resCode is 1.
                var price = await _ihio.SubscriptionReview(admission.Patients.NationalCode, IhioServiceOrDrugType.Service,
                    admission.Doctors.LocationsDoctors.FirstOrDefault(f => f.LocationId == admission.LocationID)?.IhioCpartyItemId, 1, "IHIO_PASSWORD_PLACEHOLDER");

                if (price.resCode == 1 )
                {
                    foreach (var item in services)
                    {
                        // Each service takes the insurer total and share from the calculated
                        // price, or 0 when info is null. The percentage is kept only when the
                        // insurer share is positive, and the admission's own Insurer1Percent is
                        // set to that same value.
                        item.Insurer1TotalAmount = price.info != null ? Convert.ToDecimal(price.info.price.calculated.total) : 0;
                        item.Insurer1ShareAmount = price.info != null ? Convert.ToDecimal(price.info.price.calculated.orgAmount) : 0;
                        item.Insurer1Percent = price.info != null && Convert.ToDecimal(price.info.price.calculated.orgAmount) > 0
                            ? Convert.ToInt32(price.info.price.calculated.orgSharePercentage)
                            : 0; 
                        admission.Insurer1Percent= (price.info != null && Convert.ToDecimal(price.info.price.calculated.orgAmount) > 0)
                            ? Convert.ToInt32(price.info.price.calculated.orgSharePercentage)
                            : 0; 
                        // Qty only grows: it is raised to maxSupportCoveredCount when that is
                        // larger and otherwise left unchanged.
                        item.Qty = price.info != null && Convert.ToInt32(price.info.price.calculated.maxSupportCoveredCount) > item.Qty
                            ? Convert.ToInt32(price.info.price.calculated.maxSupportCoveredCount)
                            : item.Qty;
                        item.PatientAmount = price.info != null ? Convert.ToDecimal(price.info.price.calculated.insuredAmount) : 0;
                        // PayAmount is TotalAmount minus both insurer shares, floored at 0. For
                        // example, 500000 total with a 350000 first share and no second share
                        // gives 150000; a 600000 share gives 0.
                        item.PayAmount = item.TotalAmount - ((item.Insurer1ShareAmount ?? 0) + (item.Insurer2ShareAmount ?? 0)) < 0 ? 0 : item.TotalAmount - ((item.Insurer1ShareAmount ?? 0) + (item.Insurer2ShareAmount ?? 0));
                        if (price.info != null)
                        foreach (var msg in price.info.resultMessage)
                        {
                            // The escaped sequence writes a literal backslash and n between
                            // messages, not a line break.
                            stringMsg += $"Type: {msg.type} + Text: {msg.text} \\n";
                        }

                    }
                    if (!stringMsg.IsNullOrEmpty())
                    {
                        // The collected text is attached to the first service event, or to id 0
                        // when the list yields none.
                        var serviceMessages = new ServiceEventWebServiceMessage
                        {
                            Text = stringMsg,
                            ServiceEventId = services?.FirstOrDefault()?.Id ?? 0
                        };
                        // AddAsync only tracks the message. It and the amount changes above are
                        // written by SaveChangesAsync, which runs only when the reception call
                        // returns resCode 1.
                        await _context.AddAsync(serviceMessages);
                    }
                }
            }

     
            // GetValueOrDefault cannot fall back here, since both ids were already rejected when
            // null or 0.
            var samad = await _ihio.RegisterReceptionSamad(admission.Patients.NationalCode, ihioPartnerId.GetValueOrDefault(), ihioCPartyId.GetValueOrDefault());
            if (samad == null) return JsonSerializer.Serialize(new RegisterCostService("5", " اتصال به سرویس سلامت برقرار نشد. با مدیر سیستم تماس بگیرید", 0));

            if (samad.resCode == 1)
            {
                // An empty samadCode clears the claim number to null rather than storing an empty
                // string.
                admission.Insurer1ClaimNumber = !samad.info.samadCode.IsNullOrEmpty() ? samad.info.samadCode : null;
                _context.Update(admission);
                await _context.SaveChangesAsync();
            }

            // The response code is the returned samadCode, which is null when info is absent; a
            // missing resCode is reported as 0.
            return JsonSerializer.Serialize(new RegisterCostService(samad.info?.samadCode, samad?.resMessage, samad?.resCode ?? 0));
        }
    }
}
