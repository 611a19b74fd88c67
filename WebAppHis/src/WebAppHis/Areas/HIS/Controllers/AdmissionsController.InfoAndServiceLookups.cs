using System.ComponentModel;
using Common.Attributes;
using Common.Utilities;
using Entities.HIS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using ViewModels.HIS;
namespace WebAppHis.Areas.HIS.Controllers;

public partial class AdmissionsController : BaseHisController
{
    #region AdmissionInfo
    [HttpPost]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> CreateOrUpdateAdmissinInfo(ViewModels.HIS.AdmissionInfoViewModel vm)
    {
        if (vm.AdmissionId == 0)
            return NotFound();

        if (!Common.Attributes.CheckPersianDate.IsValidFormat(vm.PersianCompleteDate))
            ModelState.AddModelError("", "تاریخ تکمیل صحیح نیست");

        if (ModelState.IsValid)
        {


            if (vm.AdmissionInfoId > 0)
            {
                var model = await _context.AdmissionInformations
                     .Include(i => i.Admissions)
                     .Include(i=> i.Admissions.Patients)
                     .FirstOrDefaultAsync(f => f.AdmissionId == vm.AdmissionId);

                if (model == null)
                    return NotFound();

                model.InfoStartDate = !string.IsNullOrEmpty(vm.PersianInfoStartDate) ? vm.PersianInfoStartDate.ConvertShamsiToMiladi() ?? DateTime.Today : DateTime.Today;
                model.InfoEndDate = vm.PersianInfoEndDate.ConvertShamsiToMiladi();
                model.LetterDate = !string.IsNullOrEmpty(vm.PersianLetterDate) ? vm.PersianLetterDate.ConvertShamsiToMiladi() ?? DateTime.Today : DateTime.Today;
                model.NextVisitDate = vm.PersianNextVisitDate.ConvertShamsiToMiladi();
                model.HasNeedNextVisit = vm.HasNeedNextVisit;
                model.LetterNo = vm.LetterNo;
                model.LetterSigner = vm.LetterSigner;
                model.SignerTitle = vm.SignerTitle;
                model.CompleteDate = vm.PersianCompleteDate.ConvertShamsiToMiladi();
                model.Description = vm.AdmissionInfoDescription;
                model.BonyadCertNo = vm.BonyadCertNo;
                model.JanbazOfficeId = vm.JanbazOfficeID;
                model.IsComplete = vm.IsComplete;
                model.Recepiant = vm.Recepiant;
                model.SessionQty = vm.SessionQty;
                model.Title = vm.Title;
                model.StartKM = vm.StartKM == 0 ? null : vm.StartKM;
                model.EndKM = vm.EndKM == 0 ? null : vm.EndKM;
                model.CarId = vm.CarId == 0 ? null : vm.CarId;
                model.StartPoint = vm.StartPoint.HasValue(true) ? vm.StartPoint : null;
                model.EndPoint = vm.EndPoint.HasValue(true) ? vm.EndPoint : null;
                model.InfoStartTime = vm.InfoStartTime;
                model.InfoEndTime = vm.InfoEndTime;
                model.MissionQty = vm.MissionQty;
                model.PlaceOfServices = vm.PlaceOfServices;


                model.Admissions.Patients.LastJanbazOfficeId = vm.JanbazOfficeID;


                if (CanChangeDataBeforeToday(model.InsertDate, model.Admissions.AdmissionType, model.Admissions.DischargeType))
                {
                    await _context.UpdateAsync(model);
                    TempData["notification"] = EditSuccess;
                }
                else
                {
                    ModelState.AddModelError("", "شما دسترسی به تغییر داده های گذشته بیمار را ندارید");
                    TempData["notification"] = "تغییرات ذخیره نشدند";
                }
            }
            else
            {
                var model = await _context.Admissions.FindAsync([vm.AdmissionId]);

                if (model == null)
                {
                    ModelState.AddModelError("", "ذخیره سازی انجام نشد. بازخوانی نموده و مجددا عملیات را تکرار نمایید.");
                }
                else
                {
                    var info = InsertAdmissionInformations(vm);
                    info.AdmissionId = model.Id;
                    info.ActionName = ControllerContext.RouteData.Values["action"]?.ToString();

                    await _context.AddAsync(info);
                    await _context.SaveChangesAsync();
                    TempData["notification"] = InsertSuccess;
                }
            }
        }
        else
        {
            var admission = await _context.Admissions.Include(i => i.Locations).Where(w => w.Id == vm.AdmissionId).FirstOrDefaultAsync();

            if (admission == null)
                ModelState.AddModelError("", "اطلاعات مراجعه معتبر نیست");

            ViewBag.JanbazOffice = new SelectList(await GetJanbazOfficeAsync(), "Id", "JanbazOfficeName", vm.JanbazOfficeID);
            ViewData["CarId"] = new SelectList(await GetCarInfo(), "Id", "Name", vm.CarId);

        }

        return PartialView("_RenderAdmissionInfo", vm);
    }

    #endregion

    #region For Admission

    public bool IsExistRecordNo(string recordno, int patientid)
    {
        int plid = GetParentLocationIdFromSession();
        bool isExist = _context.PatientRecords.Any(w => w.LocationID == plid && w.RecordNo == recordno);
        if (!isExist)
            return false;

        bool isExist2 = false;
        if (isExist)
            isExist2 = _context.PatientRecords.Any(w => w.LocationID == plid && w.RecordNo == recordno && w.PatientID == patientid);

        return isExist2;

    }
    #endregion

    #region ServiceEventList
#if LEGACY_MODEL
    [HttpGet]
    public async Task<IActionResult> RenderServiceV2(int admissionid, int locationid, int insurerid, int insurerid2, int? days)
    {
        var input = new ViewModels.HIS.ServiceEventInput(admissionid, locationid, insurerid, insurerid2, days);

        if (days == -1)
            input.DayToShowServiceList = null;
        else if (days > 0)
            ViewBag.UnlockDays = days;

        var vm = await _MediatR!.Send(input);

        return ViewComponent("ServiceEventList", (ViewModels.HIS.ServiceEventInput)vm);
    }
#endif
    public async Task<JsonResult> GetPatientServiceList(int admissionId)
    {
        if (admissionId == 0)
            return Json("admission");

        var model = await _context.ServiceEvents
                                  .Where(w => w.AdmissionId == admissionId)
                                  .Select(s => new ViewModels.HIS.ServiceEventViewmodel()
                                  {
                                      MasterServiceId = s.MasterServiceId,
                                      ServiceName = s.MasterService != null ? s.MasterService.ServiceName.Length > 0 ? s.MasterService.ServiceName : s.MasterService.DisplayServiceName.Substring(0, 100) : "خطا در خواندن اطلاعات خدمت",
                                      Qty = s.Qty,
                                      TotalAmount = s.TotalAmount,
                                      Amount = s.Amount,
                                      Insurer1Amount = s.Insurer1Amount,
                                      Insurer1ShareAmount = s.Insurer1ShareAmount,
                                      PatientAmount = s.PatientAmount,
                                      Insurer2Amount = s.Insurer2Amount,
                                      Insurer2ShareAmount = s.Insurer2ShareAmount,
                                      PayAmount = s.PayAmount,
                                      ServiceList = null
                                  })
                                  .AsNoTracking()
                                  .ToListAsync();

        if (model != null || model?.Any() == true)
            return Json(model);

        return Json(" admission null");

    }
    public async Task<List<MasterServiceGroupCategory>> GetGroupCategory(int id = 0, bool ignoreContract = false)
    {
        int plid = GetParentLocationIdFromSession();

        if (ignoreContract)
        {
            return await _context.MasterServiceGroupCategory.AsNoTracking()
            .Where(w => w.IsActive)
            .OrderBy(o => o.GroupCategoryName)
            .ToListAsync();
        }

        #region By GroupCategory 
        var servicesGroupId = await _context.MasterServicePriceView
                 .AsNoTracking()
                 .Where(w => w.LocationId == plid)
                 .Select(s => s.GroupCategoryId)
                 .Distinct()
                 .ToListAsync();

        var model = await _context.MasterServiceGroupCategory
            .AsNoTracking()
            .Where(w => w.IsActive)
            .Where(w => servicesGroupId.Contains(w.Id))
            .Where(w => id == 0 ? w.Id > 0 : w.Id == id)
            .OrderBy(o => o.GroupCategoryName)
            .ToListAsync();

        #endregion

        return model;
    }

    public async Task<List<MasterServiceGroupCategory>> GetGroupCategory_Test(int doctorFiledId, int locationId)
    {
        #region By GroupCategory 
        var servicesGroupId = await _context.MasterServicePriceView
                 .AsNoTracking()
                 .Where(w => w.LocationId == locationId)
                 .Select(s => s.GroupCategoryId)
                 .Distinct()
                 .ToListAsync();

        var model = await _context.MasterServiceGroupCategory
            .AsNoTracking()
            .Where(w => w.IsActive)
            .Where(w => servicesGroupId.Contains(w.Id))
            .OrderBy(o => o.GroupCategoryName)
            .ToListAsync();

        #endregion

        return model;
    }

#if LEGACY_MODEL
    public async Task<string> GetSubCategory(int doctorFieldId, long admissionId, int id)
    {
        if (id == 0)
            return "[]";

        int locationId = GetLocationId_FromPatientOrigin(doctorFieldId);

        int ownerLocationId = 0;
        int insurerId = 0;

        if (admissionId > 0)
        {

            (ownerLocationId, insurerId, _) = GetDateFromAdmissions(admissionId);

            if (applyTalvadex)
            {
                var admission = await _context.Admissions.AsNoTracking().FirstAsync(kf => kf.Id == admissionId);
                locationId = (int)admission.LocationId;
            }
            else
                ownerLocationId = locationId;

        }

        if (id > 0)
        {
            var result = await _context.MasterServicePriceView
                  .AsNoTracking()
                  .Where(w => w.GroupCategoryId == id && w.LocationId == locationId)
                  .Select(s => s.SubCategoryId)
                  .Distinct()
                  .ToListAsync();

            var model = await _context.MasterServiceSubCategory
                .AsNoTracking()
                .Where(w => w.IsActive && result.Contains(w.Id))
                .OrderBy(o => o.SubCategoryName)
                .ToListAsync();

            return GetFilteredSubCategory(model, ownerLocationId, insurerId, doctorFieldId).ToJson(false);
        }

        return "[]";
    }
#endif

    public async Task<List<MasterService>> GetMasterService(List<int> subCategoriesId)
    {
        if (!subCategoriesId.Any())
            return [];

        int plid = GetParentLocationIdFromSession();

        var model = await _context.MasterServicePriceView
            .AsNoTracking()
            .Where(w => w.LocationId == plid)
            .Where(w => subCategoriesId.Contains(w.SubCategoryId))
            .Where(w => w.msIsActive)
            .Select(s => new MasterService()
            {
                Id = s.MasterServiceId,
                ServiceName = (s.NationalCode + " " + (!string.IsNullOrEmpty(s.ServiceName) ? s.ServiceName : s.ServiceName.Substring(0, 100)))

            })
            .Distinct()
            .ToListAsync();

        return model;
    }

#if LEGACY_MODEL
    public async Task<string> GetMasterServiceJson(int id)
    {
        if (id == 0)
            return "[]";

        int plid = GetParentLocationIdFromSession();

        var model = await _context.MasterServicePriceView
             .AsNoTracking()
             .Where(w => w.msId == id && w.LocationId == plid)
             .Where(w => w.msIsActive)
             .Select(s => new ViewModels.HIS.MasterServiceViewModel()
             {
                 msId = s.msId,
                 msGroupId = s.GroupCategoryId,
                 NationalCode = s.NationalCode,
                 msMsDescript = s.msDescriptionTitle,
                 Qty = 1,

                 MasterServiceIdIsMarketable = s.msIsMarketable,
                 hfTariffAmount1 = s.serviceBaseTariff.ToDecimal(),
                 hfTariffAmount2 = s.bankTariff.ToDecimal(),
                 hfTariffAmount3 = s.bankTariff.ToDecimal(),
                 hfTariffAmount4 = s.bankTariff.ToDecimal(),
                 hfTariffAmount5 = s.bankTariff.ToDecimal(),
                 msTariff = s.sumTariff,
                 msTariffAmount = s.bankTariff,
                 msTariffAmount1 = s.tariffAmount1,
                 msTariffAmount2 = s.tariffAmount2,
                 msTariffAmount3 = s.tariffAmount3,
                 msTariffAmount4 = s.tariffAmount4,
                 msTariffAmount5 = s.tariffAmount5,

             })
             .ToListAsync();

        return model.ToJson();

    }
#endif

#if LEGACY_MODEL
    public async Task<string> GetMasterServiceDrugJson(int id)
    {
        if (id == 0)
            return "[]";

        int plid = GetParentLocationIdFromSession();

        var model = await _context.MasterServicePriceView
             .AsNoTracking()
             .Where(w => w.msId == id && w.LocationId == plid)
             .Where(w => w.msIsActive)
             .Select(s => new ViewModels.HIS.MasterServiceViewModel()
             {
                 msId = s.msId,
                 msGroupId = s.GroupCategoryId,
                 NationalCode = s.NationalCode,
                 msMsDescript = s.msDescriptionTitle,
                 Qty = 1,
                 rowPayType = PaymentType == 2 ? "kala" : "khadamat",

                 MasterServiceIdIsMarketable = s.msIsMarketable,
                 hfTariffAmount1 = s.serviceBaseTariff.ToDecimal(),
                 hfTariffAmount2 = s.bankTariff.ToDecimal(),
                 hfTariffAmount3 = s.bankTariff.ToDecimal(),
                 hfTariffAmount4 = s.bankTariff.ToDecimal(),
                 hfTariffAmount5 = s.bankTariff.ToDecimal(),
                 msTariff = s.sumTariff,
                 msTariffAmount = s.bankTariff,
                 msTariffAmount1 = s.tariffAmount1,
                 msTariffAmount2 = s.tariffAmount2,
                 msTariffAmount3 = s.tariffAmount3,
                 msTariffAmount4 = s.tariffAmount4,
                 msTariffAmount5 = s.tariffAmount5,

                 DrugWeight = s.DrugWeight,
                 DrugWeight1 = null

             })
             .ToListAsync();

        return model.ToJson();

    }
#endif

    public async Task<string> GetServiceName(int id, bool ignoreContract = false)
    {
        int plid = GetParentLocationIdFromSession();
        if (ignoreContract)
        {
            var q2 = await _context.MasterServices
                    .AsNoTracking()
                    .Where(w => w.Id == id)
                    .Select(s => (s.NationalCode + " " + s.ServiceName))
                    .FirstOrDefaultAsync();

            return q2.ToString();
        }

        string Service = await _context.MasterServicePriceView
               .AsNoTracking()
               .Where(w => w.MasterServiceId == id && w.LocationId == plid)
               .Select(s => s.NationalCode + " " + s.ServiceName).FirstOrDefaultAsync();

        return Service.ToString();
    }

#if LEGACY_MODEL
    public async Task<object> GetServiceNameAjax(string id)
    {

        int plid = GetParentLocationIdFromSession();
        if (string.IsNullOrEmpty(id))
        {
            var q2 = await _context.MasterService
                    .AsNoTracking()
                    .Select(s => s.NationalCode + " " + s.ServiceName)
                    .ToListAsync();
            return new { results = q2 };
        }

        var query = await _context.MasterServicePriceView
              .AsNoTracking()
              .Where(w => w.msIsActive && w.LocationId == plid && (w.ServiceName.Contains(id) || w.NationalCode.Contains(id) || w.SubCategoryName.Contains(id) || w.GroupCategoryName.Contains(id)))
              .Select(s => s.NationalCode + " " + s.ServiceName + " | " + s.SubCategoryName + " | " + s.GroupCategoryName)
              .GroupBy(w => w, (key, group) => new { key })
              .Take(20)
              .ToListAsync();

        var q = Json(new
        {
            results = query
        });

        return q.Value;
    }
#endif

    #endregion

    #region Reload ViewComponent
    public IActionResult ReloadServiceEvent(long admissionid, int? dayToShowServiceList)
    {
        return ViewComponent("ServiceEventList", new { admissionid, dayToShowServiceList = dayToShowServiceList ?? 0 });
    }

    public IActionResult ReloadBillingAccount(long admissionid)
    {
        return ViewComponent("BillingAccountViewComponent", admissionid);
    }

    #endregion

    #region GetMandeh
#if LEGACY_MODEL
    public async Task<decimal> GetMandeh(long admissionid)
    {
        string param = "admissionid:" + admissionid.ToString();

        var input = new ViewModels.HIS.GetMandehOfAdmisionQuery(param, AdmissionId: admissionid);

        var pResult = await _MediatR!.Send(input);

        return (decimal)pResult;
    }
#endif

    #endregion
}
