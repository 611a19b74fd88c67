/*
 * Serves the turn-rating reception screens with an update helper, JSON dropdown lookups and a
 * patient-list report. Updates go through the shared EF context and report concurrency conflicts
 * through ModelState. Lookup actions filter by a location id and return serialized JSON strings.
 * The report runs in steps: the POST action validates the filters, stores them as JSON in TempData
 * and renders the print page, then GetReport reads them back, runs the stored procedure and hands
 * the data to a Stimulsoft template.
 */
using Data;
using Entities.HIS;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Service.HisRepository.Interfaces;
using Stimulsoft.Report;
using Stimulsoft.Report.Mvc;
using System.Text.Json;
using ViewModels.HIS;
using ViewModels.HIS.HisAdmin;
using WebAppHis.Areas.VELTEVEX.Controllers;

namespace WebAppHis.Areas.TurnRatings.Controllers;

public partial class TurnRatingReceptionController : BaseVELTEVEXController
{
    #region UpDate

    /// <summary>
    /// Returns true on a successful save and false on a concurrency conflict, after adding an error
    /// to ModelState; other exceptions reach the caller.
    /// </summary>
    async private Task<bool> UpdateTurnRatingReception(TurnRatingReception model)
    {
        try
        {
            _Context.Update(model);
            await _Context.SaveChangesAsync();
        }
        catch (DbUpdateConcurrencyException ex)
        {
            string exm = ex.Message;
            var exmd = ex.Data;
            // Single() assumes exactly one tracked entry is in conflict and throws if there are
            // more.
            Microsoft.EntityFrameworkCore.ChangeTracking.EntityEntry exceptionEntry = ex.Entries.Single();
            var datavalue = await exceptionEntry.GetDatabaseValuesAsync();
            // A null set of database values means the row no longer exists, so that message also
            // goes to TempData to survive a redirect.
            if (datavalue == null)
            {
                string message = "ذخیره سازی انجام نشد . داده ها توسط کاربر دیگری حذف شده است.";
                ModelState.AddModelError(string.Empty, message);
                TempData["notification"] = message;
            }
            else
            {
                string message = "ذخیره سازی انجام نشد. داده ها توسط کاربر دیگری در حال ویرایش است.";
                ModelState.AddModelError(string.Empty, message);
                model.RowVersion = model.RowVersion;
                // Dropping the posted RowVersion entry lets a re-rendered form take its value from
                // the model instead of the stale ModelState value.
                ModelState.Remove("RowVersion");
            }
            return (false);
        }
        return (true);
    }

    #endregion

    #region GetHere

    /// <summary>
    /// Insurers are scoped to the parent location stored in session.
    /// </summary>
    private async Task<List<InsurerInfo>> GetInsurersAsync()
    {
        return await _insurer.GetListInsurerListOfCurrentLocation(GetParentLocationIdFromSession(), default);
    }

    #endregion
   
    #region Services
    public async Task<string> GetProviders(int id)
    {
        // Maps each person to an Id/Name pair so the client can bind the JSON directly to a
        // dropdown.
        List<Entities.Person.PersonFullName> model = await _provider.GetProviders(id);
        var returnValue = model.Select(s => new PublicDropDownViewmodel<string> { Id = s.PersonId, Name = s.FullName });
        return JsonSerializer.Serialize(returnValue);
    }

    public async Task<string> GetDoctors(int id)
    {
        // Doctors linked to the location come back sorted by last name, with the id converted to a
        // string and a display name built as "LastName - FirstName - RegisterationNo". For
        // example, last name A, first name B and number 12 give "A - B - 12".
        var model = await _Context.LocationsDoctors.Where(w => w.LocationId == id).Include(d => d.Doctors).OrderBy(o => o.Doctors.LastName).Select(s => new Entities.Person.PersonFullName() { PersonId = s.DoctorId.ToString(), FullName = s.Doctors.LastName + " - " + s.Doctors.FirstName + " - " + s.Doctors.RegisterationNo }).ToListAsync();
        return JsonSerializer.Serialize(model);
    }

    public async Task<string> GetReasons(int id)
    {
        var model = await _Context.AdmissionReasons.Where(w => w.LocationID == id).Select(s => new PublicDropDownViewmodel<int> { Id = s.Id, Name = s.ReasonName }).ToListAsync();
        return JsonSerializer.Serialize(model);
    }

    public async Task<string> GetSicknessType(int locationid)
    {
        // Serializes the full SicknessTypes entities rather than an Id/Name projection.
        var model = await _Context.SicknessTypes.Where(w => w.LocationId == locationid).ToListAsync();
        return JsonSerializer.Serialize(model);
    }

    public IActionResult ReloadServiceEvent(long id, TurnRatingType? turnRatingType)
    {
        // Re-renders the lots list component for one service, passing the optional turn-rating
        // type through.
        return ViewComponent("TurnRatingLotsList", new { serviceid = id, _turnratingtype = turnRatingType });
    }

    #endregion

    #region GetReport

    [HttpGet]
    public async Task<IActionResult> GetPatientList()
    {
        AdmissionParamsViewModel vm = new AdmissionParamsViewModel() { };
        var location = await GetHasAccessParentLocations();
        // Without any accessible parent location the filter page cannot be built, so the result is
        // 404.
        if (!location.Any()) return NotFound();
        vm.LocationsList = new ViewModels.ReportRequiermentsViewModels.TreeViewmodel<int>(await _locations.GetAllLocationsAsync(location));
        var plid = GetParentLocationIdFromSession();
        vm.InsurerList = new ViewModels.ReportRequiermentsViewModels.TreeViewmodel<int>(await _insurer.GetLocationInsurersLocationAsync(plid, InsurerType.Primary));
        vm.InsurerList2 = new ViewModels.ReportRequiermentsViewModels.TreeViewmodel<int>(await _insurer.GetLocationInsurersLocationAsync(plid, InsurerType.Secondary));
        vm.ProvidersList = new ViewModels.ReportRequiermentsViewModels.TreeViewmodel<string>(await _provider.GetProvidersByParentLocationId(plid));
        vm.ReasonsList = new ViewModels.ReportRequiermentsViewModels.TreeViewmodel<int>(await _reason.GetAdmissionRepositoryLocationAsync(plid));
        return View(vm);
    }

    [HttpPost]
    public async Task<IActionResult?> GetPatientList(dynamic viewmodel)
    {
        if (!ModelState.IsValid)
        {
            ModelState.AddModelError("", "داده ای برای نمایش وجود ندارد. ورودی ها را بررسی نمایید ...!");
            var location = await GetHasAccessParentLocations();
            // Returns null instead of a view when the user has no accessible locations.
            if (!location.Any()) return null;
            viewmodel.LocationsList = new ViewModels.ReportRequiermentsViewModels.TreeViewmodel<int>(await _locations.GetAllLocationsAsync(location));
            var plid = GetParentLocationIdFromSession();
            viewmodel.InsurerList = new ViewModels.ReportRequiermentsViewModels.TreeViewmodel<int>(await _insurer.GetLocationInsurersLocationAsync(plid, InsurerType.Primary));
            viewmodel.InsurerList2 = new ViewModels.ReportRequiermentsViewModels.TreeViewmodel<int>(await _insurer.GetLocationInsurersLocationAsync(plid, InsurerType.Secondary));
            // Unlike the GET action, passes the posted ProviderIds so that earlier provider
            // selections are shown again.
            viewmodel.ProvidersList = new ViewModels.ReportRequiermentsViewModels.TreeViewmodel<string>(await _provider.GetProvidersByParentLocationId(plid), viewmodel.ProviderIds);
            viewmodel.ReasonsList = new ViewModels.ReportRequiermentsViewModels.TreeViewmodel<int>(await _reason.GetAdmissionRepositoryLocationAsync(plid));
            return View("Index", viewmodel);
        }
        // The filters travel to GetReport through TempData. Because TempData is cleared once read,
        // GetReport works only once per POST.
        TempData["paramdata"] = JsonSerializer.Serialize(viewmodel);
        return PrintPage();
    }

    async public Task<IActionResult> GetReport()
    {
        string? tempdata = TempData["paramdata"] as string;
        // Reads the stored JSON back as AdmissionParamsViewModel. If TempData holds nothing, an
        // empty string is passed, and the deserializer rejects it.
        var paramdata = JsonSerializer.Deserialize<AdmissionParamsViewModel>(tempdata ?? "");
        var data = await ExecuteSPAsync(paramdata);
        StiReport report = new StiReport();
        string reporthpath = "wwwroot/Reports/GeneralReports/TurnRatings/TurnRatingPatientList.mrt";
        report.Load(StiNetCoreHelper.MapPath(this, reporthpath));
        // The template must reference its data source by the name "dt" for the rows to appear.
        report.RegData("dt", data);
        HttpContext.Session.Remove("sessionReport");
        return await StiNetCoreViewer.GetReportResultAsync(this, report);
    }

    public IActionResult PrintPage()
    {
        return View("PrintPage");
    }

    #endregion
}
