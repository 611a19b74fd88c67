using Coravel;
using Entities.HIS;
using Entities.LocationsEntities;
using Entities.Person;
using Entities.ReportsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.EntityFrameworkCore;
using Stimulsoft.Base;
using Stimulsoft.Report;
using Stimulsoft.Report.Mvc;
using System.ComponentModel;
using System.Data;
using System.Security.Claims;
using System.Text.Json;
using Data;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Service.HisRepository.Interfaces;
using Microsoft.VisualBasic;
using Common;
using Common.Attributes;
using Common.Utilities;
using ViewModels.HIS;
using ViewModels.HIS.Views;
using ViewModels.HIS.HisAdmin;
using ViewModels.ReportRequiermentsViewModels;
using Service.IhioService.IHIO_hrx;
using static System.Net.Mime.MediaTypeNames;
using Text = System.Text;
using Service.IhioService.SubscriptionResponse;
using static Common.ComonEnums;
using Service.IhioService;
using Entities;

namespace WebAppHis.Areas.HIS.Controllers;

public partial class AdmissionsController: BaseHisController
{

    #region Services

    public async Task<IActionResult> GetServicesPerformedQuanoriaClinic(int id, int locationId)
    {
        var model = await _context.ServiceEvents
            .Include(i => i.Admission)
            .ThenInclude(t => t.Doctors)
            .Include(i => i.MasterService)
            .Where(w => w.Admission.PatientID == id)
            .Where(w => w.MasterService.IsDrug != true)
            .OrderBy(o => o.MasterService.ServiceName)
            .OrderByDescending(o => o.InsertDate)
            .Select(s => new ServicesPerformedCount
            {
                ServiceName = s.MasterService.ServiceName,
                DisplayServiceName = s.Admission.Doctors.LastName,
                PersianServiceDate = s.InsertDate.ConvertMiladiToShamsi(),
            })
            .ToListAsync();
        return PartialView("_ServicesPerformedClinicQuanoria", model);

    }

    public async Task<string> GetCarDriverInfoByUserId(string id)
    {
        return await GetCarDriverInfoJson();
    }


    private IConfiguration _configuration => HttpContext.RequestServices.GetRequiredService<IConfiguration>();

    private async Task<string> GetCarDriverInfoJson()
    {
        var httpClient = new HttpClient();
        // Set up the API request
        string url = _configuration.GetSection("ExternalApiSettings:CarDriverApiUrl").Value;


        httpClient.DefaultRequestHeaders.Add("x-api-token", _configuration.GetSection("ExternalApiSettings:ApiToken").Value);
        httpClient.DefaultRequestHeaders.Add("x-api-access-key", _configuration.GetSection("ExternalApiSettings:ApiAccessKey").Value);
       

        // Make the API call
        var response = await httpClient.GetAsync(url);
        string data = "";
        // Check the status code
        if (response.IsSuccessStatusCode)
        {
            data = await response.Content.ReadAsStringAsync();
        }
        else
        {
            data = "error";
        }

        return data;
    }



    public async Task<List<InsurersViewModel>> InsuranceContractList()
    {
        var plId = GetParentLocationIdFromSession();
        var model = await GetListInsurerListOfCurrentLocation();
       
        var insurer = new List<InsurersViewModel>();
        foreach (var item in model)
        {
            if(item.WebServiceIsActive)
                insurer.Add(new InsurersViewModel
                {
                    InsurerName = item.InsurerName,
                    InsuranceWebServiceType = item.InsuranceWebServiceType
                });

        }

        return insurer;
    }




    public async Task<ServiceEvent?> FetchIhioServiceCost(ServiceEvent serviceEvent, int locationId, int doctorId, int insurerId, string nationalCode, int qty, CancellationToken cancellationToken)
    {
        var ihioService = await HasWebService(insurerId);
        if (ihioService != null)
        {
            var doctor = await GetDoctorInfo(locationId, doctorId, cancellationToken);
            if (doctor != null)
            {
                int ihioPartnerId = doctor.IhioPartnerId ?? 0;
                int ihioCPartyId = doctor.IhioCPartyId ?? 0;
                if (doctor.IhioCpartyItemId.HasValue(true))
                {
                    SubscriptionReview price = await _ihio.SubscriptionReview(nationalCode, IhioServiceOrDrugType.Service, doctor.IhioCpartyItemId, 1, "9000900003");
                    if (price.resCode == 1)
                    {
                        var retTotal = price.info != null ? Convert.ToDecimal(price.info.price.calculated.total) : 0;

                        if (serviceEvent.TotalAmount < retTotal)
                            serviceEvent.TotalAmount = retTotal;

                        serviceEvent.Insurer1TotalAmount = price.info != null ? Convert.ToDecimal(price.info.price.calculated.total) : 0;
                        serviceEvent.Insurer1ShareAmount = price.info != null ? Convert.ToDecimal(price.info.price.calculated.orgAmount) : 0;
                        serviceEvent.Insurer1Percent = price.info != null && Convert.ToDecimal(price.info.price.calculated.orgAmount) > 0 ? Convert.ToInt32(price.info.price.calculated.orgSharePercentage) : 0;
                        serviceEvent.Qty = price.info != null && Convert.ToInt32(price.info.price.calculated.maxSupportCoveredCount) > serviceEvent.Qty ? Convert.ToInt32(price.info.price.calculated.maxSupportCoveredCount) : serviceEvent.Qty;
                        serviceEvent.PatientAmount = price.info != null ? Convert.ToDecimal(price.info.price.calculated.insuredAmount) : 0;
                        serviceEvent.PayAmount = ((serviceEvent.TotalAmount - ((serviceEvent.Insurer1ShareAmount ?? decimal.Zero) + (serviceEvent.Insurer2ShareAmount ?? decimal.Zero))) < 0 ? 0 : (serviceEvent.TotalAmount - ((serviceEvent.Insurer1ShareAmount ?? decimal.Zero) + (serviceEvent.Insurer2ShareAmount ?? decimal.Zero))));
                        string stringMsg = "";
                        if (price.info != null)
                        foreach (var item in price.info.resultMessage)
                        {
                            stringMsg += $"Type: {item.type} + Text: {item.text} \\n";
                        }

                        if (!stringMsg.IsNullOrEmpty())
                        {
                            List<ServiceEventWebServiceMessage> serviceMessages = new List<ServiceEventWebServiceMessage>
                            {
                                new ServiceEventWebServiceMessage() { Text = stringMsg }

                            };
                            serviceEvent.ServiceEventWebServiceMessage = serviceMessages;
                        }
                    }
                }


                bool isIhioSaveReception = doctor.IsIhioSaveReception;
                if (isIhioSaveReception && ihioCPartyId > 0)
                {
                    var samad = await _ihio.RegisterReceptionSamad(nationalCode, ihioPartnerId, ihioCPartyId);
                }
            }
        }

        return serviceEvent;
    }



    #endregion

    #region متاب ازمایشگاه

    [HttpGet]
    [DisplayName("پذیرش آزمایشگاه")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> FetchServiceFromWebService(int locationId)
    {
        if (locationId == 0)
            return RedirectToAction(nameof(OutPatientAdmission), new { message = "لطفا مکان مراجعه را انتخاب نمایید" });

        var location = await _context.Locations.SingleOrDefaultAsync(f => f.Id == locationId);
        if (location == null)
            return RedirectToAction(nameof(OutPatientAdmission), new { message = "لطفا مکان مراجعه را انتخاب نمایید" });

        var insurer = await GetInsurersAsync();
        ViewData["InsurerID"] = new SelectList(insurer.Where(w => w.InsurerType == InsurerType.Primary || w.InsurerType == InsurerType.Both), "Id", "InsurerName", 1);
        ViewData["InsurerID2"] = new SelectList(insurer.Where(w => w.InsurerType == InsurerType.Secondary || w.InsurerType == InsurerType.Both), "Id", "InsurerName");

        return PartialView();
    }

    [HttpPost]
    [AjaxOnly]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> FetchServiceFromWebService()
    {
        return PartialView();
    }

    #endregion





    #region Print



    public async Task<IActionResult> MatabDrugFish(long id, CancellationToken cancellationToken)
    {
        var model = await GetStoredProcedureDataForAdmission(id, "rpt_MatabDrugList ", cancellationToken);
        var s = JsonSerializer.Serialize(model);
        var data = StiJsonToDataSetConverter.GetDataSet(s);
        var reportPath = "wwwroot/Reports/GeneralReports/" + ReportUsageType.OutPAdmissionDrugFish + "/MatabDrugList.mrt";
        var report = new StiReport();
        report.RegData("dt", data);
        report.Load(StiNetCoreHelper.MapPath(this, reportPath));
        return StiNetCoreReportResponse.PrintAsHtml(report);
    }
    private async Task<IActionResult> PrintFish(long admissionId, int locationId, ReportUsageType usageType, CancellationToken cancellationToken)
    {
        string reportFileName = "";
        string storedProcedureName = "";
        object model;
        if (admissionId != 0 && locationId != 0)
        {
            var reports = await _locations.GetLocationReports(locationId, usageType);
            if (reports != null)
            {
                reportFileName = reports.MinBy(o => o.ReportId)?.FileName == null ? "report.mrt" : reports.MinBy(o => o.ReportId)?.FileName;
                storedProcedureName = reports.MaxBy(o => o.ReportId)?.StoredProcedureName == null
                    ? "CashFishReport"
                    : reports.MaxBy(o => o.ReportId)?.StoredProcedureName;
            }

            model = await GetStoredProcedureDataForAdmission(admissionId, $"{storedProcedureName} ", cancellationToken);
        }
        else
        {
            model = "";
        }


        var s = JsonSerializer.Serialize(model);
        var data = StiJsonToDataSetConverter.GetDataSet(s);
        var reportPath = $"wwwroot/Reports/GeneralReports/{usageType}/" + reportFileName;
        var report = new StiReport();
        report.RegData("dt", data);
        report.Load(StiNetCoreHelper.MapPath(this, reportPath));
        return StiNetCoreReportResponse.PrintAsHtml(report);
    }

    #endregion



    [HttpGet]
    [DisplayName("فعال شدن ویزیت پزشک درمانگاه")]
    [Authorize(Policy = "DynamicPermission")]
    public bool VisitDoctorOnClinic()
    {
        return true;
    }

    #region پذیرش متاب درمانگاه هلال

    [HttpGet]
    [DisplayName("پذیرش مطب هلال")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> CreateMatabQuanoria(int id)
    {
        if (id == 0)
            return RedirectToAction(nameof(OutPatientAdmission), new { message = "لطفا مکان مراجعه را انتخاب نمایید" });

        var location = await _context.Locations.SingleOrDefaultAsync(f => f.Id == id);
        if (location == null)
            return RedirectToAction(nameof(OutPatientAdmission), new { message = "لطفا مکان مراجعه را انتخاب نمایید" });

        if (location.LocationReceptionType != LocationReceptionType.Quanoria)
            return RedirectToAction(nameof(OutPatientAdmission), new { message = "لطفا مکان مراجعه را انتخاب نمایید" });
        var providerId = this.User?.Identity?.GetUserId();
        ViewData["MasterServiceId"] = new SelectList(await GetMasterServicesNoDrug(15), "MasterServiceId", "Name", 1);
        ViewData["DoctorId"] = new SelectList(await _context.Doctors.Where(w => w.UserID == providerId)
            .Select(s => new { s.Id, Name = s.LastName + " " + s.FirstName + " " + s.RegisterationNo }).ToListAsync(), "Id", "Name");
        ViewData["ReasonID"] = new SelectList(await _context.AdmissionReasons.Where(w => w.IsActive)
            .OrderBy(o => o.ReasonName).ToListAsync(), "Id", "ReasonName");

        var vm = new AdmissionQuanoriaViewModel(id)
        {
            ConsumerServicesView = await GetConsumerService(1, null, false, 12, 15),
            Gender = location.DefaultGenderType ?? GenderType.Male,
        };
        return PartialView("CreateMatabQuanoria", vm);

    }

#if LEGACY_MODEL
    [HttpPost]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> CreateMatabQuanoria(AdmissionQuanoriaViewModel vm, int locationid)
    {
        var cancellationToken = HttpContext.RequestAborted;
        var location = await _context.Locations.SingleOrDefaultAsync(f => f.Id == locationid);
        if (location == null)
            return RedirectToAction(nameof(QuanoriaClinicAdmission), new { message = "    خطا در ثبت مکان بیمار " });


        var insuranceData = await HasFreeInsurerThan10DaysPastDate(vm, cancellationToken);
        if (insuranceData.item1)
        {
            TempData["ErrorMessage"] =
                $"{insuranceData.item2} {Environment.NewLine} / {Environment.NewLine}";
            return RedirectToAction(nameof(AdmissionController.Index));

        }




        var dataSaver = GetDataSaver(location);
        var (result, admission, rMessage, bridgeMessage) = await dataSaver.SaveAdmission(vm, cancellationToken);

        string returnUrl;
        switch (result)
        {
            case ReturnResult.Invalid:
                TempData["ErrorMessage"] = $"{rMessage} {Environment.NewLine} {bridgeMessage} / {Environment.NewLine}";
                returnUrl = Url.Action(nameof(CreateMatabQuanoria), "Admissions", new { id = location.Id })
                                       ?? Url.Action(nameof(Create), "Admissions", new { id = location.Id })
                                       ?? Url.Action(nameof(AdmissionController.Index), "Admission", new { area = "His", id = location.Id })
                                       ?? Url.Action(nameof(HomeController.Index), "Home", new { area = "General" })!;
                return Redirect(returnUrl);

            case ReturnResult.Fail:
                TempData["mes"] = $"{rMessage} {Environment.NewLine} {bridgeMessage} / {Environment.NewLine}";
                return RedirectToAction(nameof(AdmissionController.Index));

            case ReturnResult.Success:
                _queSearchCenter.Queue(new CreateSearchCommand { AdmissionId = admission.Id, SearchCommandType = SearchCommandType.AdmissionCreate }, q => { q.Delay(TimeSpan.FromSeconds(3)); });
                returnUrl = Url.Action(nameof(AdmissionController.Index), "Admission")!;
                return Redirect(returnUrl);

            default:
                TempData["mes"] = $"{rMessage} {Environment.NewLine} {bridgeMessage} / {Environment.NewLine}";
                returnUrl = Url.Action(nameof(AdmissionController.Index), "Admission")!;
                return Redirect(returnUrl);
        }
    }
#endif


    [HttpPost]
    [AjaxOnly]
    public async Task<bool> SendMatabQuanoriaToDrug(long id)
    {
        if (id == 0)
            return false;

        var model = await _context.Admissions.FindAsync(id);
        if (model == null)
            return false;

        if (model.DrugStatusType.GetValueOrDefault() != DrugStatusType.Open)
            return false;

        model.DoctorVisitType = DoctorVisitType.Visited;
        model.DoctorID = await GetCurrentDoctorIdByUserId();
        await _context.UpdateAsync(model, CancellationToken.None);
        return true;
    }

    [HttpGet]
    [DisplayName("پذیرش پرستار هلال")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> CreateMatabQuanoriaNursing(int id)
    {
        if (id == 0)
            return RedirectToAction(nameof(OutPatientAdmission), new { message = "لطفا مکان مراجعه را انتخاب نمایید" });

        var location = await _context.Locations.SingleOrDefaultAsync(f => f.Id == id);
        if (location == null)
            return RedirectToAction(nameof(OutPatientAdmission), new { message = "لطفا مکان مراجعه را انتخاب نمایید" });

        if (location.LocationReceptionType != LocationReceptionType.Quanoria)
            return RedirectToAction(nameof(OutPatientAdmission), new { message = "لطفا مکان مراجعه را انتخاب نمایید" });
        var providerId = this.User?.Identity?.GetUserId();
        ViewData["MasterServiceId"] = new SelectList(await GetMasterServicesNoDrug(15), "MasterServiceId", "Name", 1);

        var vm = new AdmissionQuanoriaNursingViewModel(id)
        {
            ConsumerServicesView = await GetConsumerService(1, null, false, 12, 15),
            Gender = location.DefaultGenderType ?? GenderType.Male,
        };

        return PartialView("CreateMatabQuanoriaNurse", vm);

    }

    #endregion



}
