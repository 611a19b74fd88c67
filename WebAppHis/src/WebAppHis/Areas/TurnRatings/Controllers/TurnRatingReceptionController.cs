/*
 * Serves the reception-turn and ward-quota booking screens. Index picks which table the page
 * shows. GetData and GetQoutaData answer the table's paging requests through GetPaginateAsync and
 * GetPaginateQoutaDataAsync. RenderTrun and CreateQouta fill the edit forms, and the posted
 * RenderTrun saves a booking. Every query is limited to the parent location read from the session,
 * so the session must hold that value before any action runs. Sort labels sent by the table become
 * property paths, with an optional " desc" suffix, that are passed to OrderByDes.
 */
using Common.Attributes;
using Common.Utilities;
using Data;
using Entities.HIS;
using Entities.LocationsEntities;
using Entities.Person;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using Service.HisRepository.Interfaces;
using System.ComponentModel;
using System.Security.Claims;
using ViewModels.HIS.HisAdmin;
using ViewModels.Location;
using ViewModels.ReportRequiermentsViewModels;
using ViewModels.TurnRating;
using WebAppHis.Areas.VELTEVEX.Controllers;

namespace WebAppHis.Areas.TurnRatings.Controllers;

[Area("TurnRatings")]
[DisplayName("نوبت دهی |نوبت دهی / سهمیه بیماران")]
public partial class TurnRatingReceptionController : BaseVELTEVEXController
{
    /// <summary>
    /// Queried directly for turn bookings, the providers linked to a ward and admission reasons.
    /// </summary>
    private readonly PortalDbContext _Context;
    private readonly IApplicationUserManager _userManager;
    private readonly IInsurerRepository _insurer;
    /// <summary>
    /// Supplies the provider list for a ward when the quota form is built.
    /// </summary>
    private readonly IExpertProviderServiceRepository _provider;
    private readonly ILocationsRepository _locations;
    private readonly IAdmissionReasonRepository _reason;
    private readonly IPatientsRepository _patients;

    /// <summary>
    /// Each dependency is stored in its field and passed to CheckArgumentIsNull with its own field
    /// name. The environment and the user manager are also handed to the base controller, together
    /// with the context.
    /// </summary>
    public TurnRatingReceptionController(IApplicationUserManager usermanager,
        PortalDbContext context, IWebHostEnvironment env,
        IInsurerRepository insurer, IExpertProviderServiceRepository provider,
        IPatientsRepository patients, ILocationsRepository locations,
        IAdmissionReasonRepository reason) : base(usermanager, context)
    {
        _Context = context;
        _Context.CheckArgumentIsNull(nameof(_Context));
        _userManager = usermanager;
        _userManager.CheckArgumentIsNull(nameof(_userManager));
        _insurer = insurer;
        _insurer.CheckArgumentIsNull(nameof(_insurer));
        _provider = provider;
        _provider.CheckArgumentIsNull(nameof(_provider));
        _locations = locations;
        _locations.CheckArgumentIsNull(nameof(_locations));
        _reason = reason;
        _reason.CheckArgumentIsNull(nameof(_reason));
        _patients = patients;
        _patients.CheckArgumentIsNull(nameof(_patients));
    }

    #region ReceptionRating
    // GET: TurnRatings/TurnRatingReception
    [HttpGet]
    [DisplayName("مشاهده")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> Index(int id)
    {
        // An id of 0 sends the user back to the work table with a message instead of rendering a
        // page.
        if (id == 0)
            return RedirectToAction(actionName: "Index", controllerName: "WorkTable", new { UserPanel = "بخش پذیرش تعریف نشده و یا دسترسی شما خوانده نشده است" });
        // Only wards whose reception type is Quota and that the user can access are loaded. An
        // empty or null result also redirects to the work table.
        var location = await GetHasAccessLocationsWithReceptionType(LocationReceptionType.Quota);
        if (location == null || location.Count == 0)
            return RedirectToAction(actionName: "Index", controllerName: "WorkTable", new { UserPanel = "بخش پذیرش تعریف نشده و یا دسترسی شما خوانده نشده است" });
        string locationName = "";
        // The id value 102030 selects the reception-turn table. Any other id is taken as a ward id
        // and selects that ward's quota table.
        var type = id == 102030 ? TurnRatingType.TurnRating : TurnRatingType.Qouta;
        TableFieldsViewModel TableFieldsViewModel = new TableFieldsViewModel();
        if (id == 102030)
        {
            // In turn mode the incoming id is replaced by the parent location from the session.
            // The ward drop-down is filled from the accessible wards, with 0 preselected.
            id = GetParentLocationIdFromSession();
            locationName = GetParentLocationNameFromSession();
            ViewData["LocationsId"] = new SelectList(location, "Id", "LocationName", 0);
        }
        else
        {
            // In quota mode the ward name comes from the accessible list. An id outside that list
            // leaves locationName null.
            var currentLocation = location.FirstOrDefault(w => w.Id == id);
            locationName = currentLocation?.LocationName;

        }
        // The page's table (reception turns or the ward's quotas) reads area, controller and ward
        // from here.
        TableFieldsViewModel = new TableFieldsViewModel(ControllerContext.RouteData.Values["area"]?.ToString(), ControllerContext.RouteData.Values["controller"]?.ToString(),
            type.GetEnumDisplayName(), id, locationName, "", type == TurnRatingType.TurnRating ? "_TurnRatingTable" : "_QoutaTable");
        ViewBag.TableFieldsViewModel = TableFieldsViewModel;
        return View();
    }

    /// <summary>
    /// Paging endpoint for the reception-turn table. It returns the total count and one page of
    /// rows.
    /// </summary>
    [HttpGet]
    [Authorize]
    public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort, int locationid, string startdate, string enddate)
    {
        // Restricts every row to the parent location stored in the session.
        int plid = GetParentLocationIdFromSession();
        // The latest moment of today, 23:59:59, is used as the default upper bound when no end
        // date is given.
        DateTime longToday = DateTime.Today.AddHours(23).AddMinutes(59).AddSeconds(59);
        DateTime lastDay = DateTime.Today.AddDays(-65);
        // An empty start date defaults to 65 days before today at midnight. For example, with no
        // dates sent, the page covers turns from 65 days ago through now.
        DateTime? startDate = !string.IsNullOrEmpty(startdate) ? startdate.ConvertShamsiToMiladi() : lastDay;
        // A given end date is pushed to 23:59:59 of that day, so a turn at 18:00 on the end day is
        // still included.
        DateTime? endDate = !string.IsNullOrEmpty(enddate) ? enddate.ConvertShamsiToMiladi()?.AddHours(23).AddMinutes(59).AddSeconds(59) : DateTime.Now ;
        // A locationid of 0 matches every ward whose LocationId is non-zero. Otherwise only that
        // ward's bookings match.
        var model = _Context.TurnRatingReception.Where(w => w.ParentLocationId == plid)
                .Where(w => locationid != 0 ? w.LocationId == locationid : w.LocationId != 0);
        model = startdate != null ? model.Where(w => w.TurnDate >= startdate.ConvertShamsiToMiladi()) : model?.Where(w => w.TurnDate >= lastDay);
        model = enddate != null ? model?.Where(w => w.TurnDate <= endDate) : model?.Where(w => w.TurnDate <= longToday);
        // Only bookings with status Requested are counted or listed.
        model = model.Where(w => w.TurnRateStatus == TurnRateStatus.Requested);

        int total = await model.CountAsync();
        // A blank or whitespace search becomes an empty string, so the later test on search != ""
        // skips the search count.
        if (String.IsNullOrWhiteSpace(search)) search = ""; else search = search.CleanString();
        List<TurnRatingReceptionViewmodel> list = new List<TurnRatingReceptionViewmodel>();
        // Each recognised sort label maps to a property path. With order "asc" the ascending path
        // is used; any other order value appends " desc". For example, the date label with order
        // "desc" passes "TurnDate desc".
        if (sort == "قسمت")
        {
            if (order == "asc")
                list = await GetPaginateAsync(offset, limit, "Locations.LocationName", search, locationid, startDate, endDate);
            else
                list = await GetPaginateAsync(offset, limit, "Locations.LocationName desc", search, locationid, startDate, endDate);
        }
        else if (sort == "کارشناس")
        {
            if (order == "asc")
                list = await GetPaginateAsync(offset, limit, "Provider.LastName", search, locationid, startDate, endDate);
            else
                list = await GetPaginateAsync(offset, limit, "Provider.LastName desc", search, locationid, startDate, endDate);
        }
        else if (sort == "تاریخ")
        {
            if (order == "asc")
                list = await GetPaginateAsync(offset, limit, "TurnDate", search, locationid, startDate, endDate);
            else
                list = await GetPaginateAsync(offset, limit, "TurnDate desc", search, locationid, startDate, endDate);
        }
        else if (sort == "کد ملی")
        {
            if (order == "asc")
                list = await GetPaginateAsync(offset, limit, "Patients.NationalCode", search, locationid, startDate, endDate);
            else
                list = await GetPaginateAsync(offset, limit, "Patients.NationalCode desc", search, locationid, startDate, endDate);
        }
        else if (sort == "نام بیمار")
        {
            if (order == "asc")
                list = await GetPaginateAsync(offset, limit, "Patients.LastName", search, locationid, startDate, endDate);
            else
                list = await GetPaginateAsync(offset, limit, "Patients.LastName desc", search, locationid, startDate, endDate);
        }
        else
            list = await GetPaginateAsync(offset, limit, "InsertDate desc", search, locationid, startDate, endDate);

        // With a search term, the total is recounted over the same filtered query after SearchFor,
        // so the pager's total matches the searched rows.
        if (search != "")
            total = await model.SearchFor(search).CountAsync();

        if (limit == 0)
            limit = total;
        return Json(new { total = total, rows = list });
    }

    /// <summary>
    /// Returns one page of reception bookings. As in the count in GetData, a locationId of 0
    /// matches every ward whose LocationId is non-zero.
    /// </summary>
    private async Task<List<TurnRatingReceptionViewmodel>> GetPaginateAsync(int offset, int limit, string orderBy, string searchText, int locationId, DateTime? dateFrom, DateTime? dateTo)
    {
        // Applies the same parent location, ward, date and Requested-status filters that GetData
        // uses for its count.
        int plid = GetParentLocationIdFromSession();
        var usr = _Context.TurnRatingReception.Where(w => w.ParentLocationId == plid).Where(w => locationId != 0 ? w.LocationId == locationId : w.LocationId != 0)
            .Where(w => w.TurnDate >= dateFrom && w.TurnDate <= dateTo).Where(w => w.TurnRateStatus == TurnRateStatus.Requested);

        // Search, ordering and paging run in the query. For example, offset 20 with limit 10
        // returns the 21st to 30th rows in the chosen order.
        return await usr.SearchFor(searchText).OrderByDes(orderBy).Skip(offset).Take(limit)
            .Select(s => new TurnRatingReceptionViewmodel()
            {
                AdmissionNumber = s.AdmissionNumber,
                Code = s.Code,
                Id = s.Id,
                LocationId = s.LocationId,
                Sum = s.Sum,
                PatientID = s.PatientId,
                TurnNumber = s.TurnNumber,
                LocationName = s.Locations.LocationName,
                RateId = s.Id,
                ProviderName = s.Provider.ProviderName,
                TurnTime = s.TurnTime,
                LastName = s.Patients.LastName,
                FirstName = s.Patients.FirstName,
                NationalCode = s.Patients.NationalCode,
                TurnDate = s.TurnDate,
                MobileNumber = s.Patients.TurnRatingReception.OrderByDescending(w => w.Id).FirstOrDefault(w => w.MobileNumber != null).MobileNumber,
                ReasonName = s.AdmissionReason.ReasonName,
                TurnPrice=s.Price,
                TurnRateNumber = s.TurnRateNumber,
                // the columns the turn table shows: the patient, the day and the status
                FullName = s.Patients.LastName + " - " + s.Patients.FirstName,
                PersianTurnDate = s.TurnDate.ConvertMiladiToShamsi("yyyy/MM/dd"),
                intTurnRateStatus = (int)s.TurnRateStatus,
                turnRateStatus = s.TurnRateStatus.GetEnumDisplayName()
            }).AsNoTracking().ToListAsync();
    }

    [HttpGet]
    [Authorize(Policy = "DynamicPermission")]
    [DisplayName("ایجاد نوبت")]
    public async Task<IActionResult> RenderTrun(int ReceptionLocationId, int turnid)
    {
        // Returns the turn form as a partial view. A positive turnid fills it from an existing
        // booking of the session's parent location.
        var plid = GetParentLocationIdFromSession();
        var location = await GetHasAccessLocationsWithReceptionType(LocationReceptionType.Quota);
        // With no accessible Quota wards, the action redirects to Index with a modal error
        // message.
        if (!location.Any())
            return RedirectToAction(actionName: "Index", new { ModalError = "مکانهای نوبت دهی به درستی خوانده نشده است. صفحه را بازخوانی نمایید" });
        TurnRatingReceptionViewmodel vm = new TurnRatingReceptionViewmodel();
        vm.ParentLocationID = plid;
        // LocationId is set to the parent location here. The ward the turn belongs to travels
        // separately in ReceptionLocationId.
        vm.LocationId = plid;
        vm.RateId = 0;
        var insurer = await GetInsurersAsync();
        // If no booking with this id belongs to the parent location, the view model keeps RateId
        // 0, so the posted form creates a new booking.
        if (turnid > 0)
        {
            var model = await _Context.TurnRatingReception.Include(p => p.Patients).FirstOrDefaultAsync(w => w.Id == turnid && w.ParentLocationId == plid);
            if (model != null)
            {
                vm.RateId = model.Id;
                vm.PatientID = model.PatientId;
                // FullName here is first name then last name, the reverse of the order used in the
                // table rows.
                vm.FullName = model.Patients.FirstName + " - " + model.Patients.LastName;
                vm.ReceptionLocationId = model.LocationId;
                vm.PhoneNumber = model.Patients.PhoneNumber;
                vm.FirstName = model.Patients.FirstName;
                vm.LastName = model.Patients.LastName;
                vm.Gender = model.Patients.Gender;
                vm.NationalCode = model.Patients.NationalCode;
                vm.PhoneNumber = model.Patients.PhoneNumber;
                vm.PersianTurnDate = model.TurnDate.ConvertMiladiToShamsi();
                vm.TurnRateStatus = model.TurnRateStatus;
                // Only insurers of type Both or Primary are offered, with the booking's insurer
                // preselected.
                ViewData["InsurerID"] = new SelectList(insurer.Where(w => w.InsurerType == InsurerType.Both || w.InsurerType == InsurerType.Primary), "Id", "InsurerName", model.InsurerId);
                ViewData["ReceptionLocationId"] = new SelectList(location, "Id", "LocationName", model.LocationId);
                // Providers are the users linked to the booking's ward, shown as "LastName
                // FirstName", sorted by that text, with the booking's provider selected.
                ViewData["ProviderID"] = new SelectList(await _Context.LocationsProviderUsers.Where(w => w.LocationId == model.LocationId)
                               .Select(s => new PersonFullName { PersonId = s.UserID, FullName = s.User.LastName + " " + s.User.FirstName })
                               .OrderBy(o => o.FullName).ToListAsync(), "PersonId", "FullName", model.ProviderId);
                // Admission reasons come from the booking's ward only, sorted by name.
                ViewData["ReasonID"] = new SelectList(await _Context.AdmissionReasons.Where(w => w.LocationID == model.LocationId)
                                   .OrderBy(o => o.ReasonName).ToListAsync(), "Id", "ReasonName", model.ReasonId);
            }
        }
        else
        {
            // For a new turn, the insurer list uses the same Both-or-Primary filter and the ward
            // list has no preselection.
            ViewData["InsurerID"] = new SelectList(insurer.Where(w => w.InsurerType == InsurerType.Both || w.InsurerType == InsurerType.Primary), "Id", "InsurerName", vm.InsurerId);
            ViewData["ReceptionLocationId"] = new SelectList(location, "Id", "LocationName");
        }
        return PartialView("_RenderTrun", vm);
    }

    /// <summary>
    /// Saves a turn from the AJAX form. Success, a caught exception and invalid input each return
    /// JSON with a success flag.
    /// </summary>
    [HttpPost]
    [AjaxOnly]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> RenderTrun(TurnRatingReceptionViewmodel viewmodel, int ReceptionLocationId)
    {
        IActionResult result;
        if (ModelState.IsValid)
        {
            try
            {
                var plid = GetParentLocationIdFromSession();
                // The lookup is scoped to the parent location. A RateId that matches no booking of
                // this parent location leads to building a new entity.
                var model = _Context.TurnRatingReception.FirstOrDefault(p => p.Id == viewmodel.RateId && p.ParentLocationId == plid);
                // The Persian date and patient id are kept before TurnDate is overwritten, because
                // both are passed to the save call below.
                var persianTurnDate = viewmodel.PersianTurnDate;
                var patientid = viewmodel.PatientID;
                viewmodel.TurnDate = viewmodel.PersianTurnDate.ConvertShamsiToMiladi(false); ;
                viewmodel.ParentLocationID = plid;
                if (model != null)
                {
                    model.Price = viewmodel.Price;
                    model.ProviderId = viewmodel.ProviderID;
                    model.ReasonId = viewmodel.ReasonID;
                    model.InsurerId = viewmodel.InsurerId;
                    // An unconvertible date leaves TurnDate null, and the booking then falls back
                    // to today.
                    model.TurnDate = viewmodel.TurnDate ?? DateTime.Today;
                    model.TurnTime = viewmodel.TurnTime;
                    // The ward comes from the separate ReceptionLocationId form value, not from
                    // the view model.
                    model.LocationId = ReceptionLocationId;
                }
                else
                {
                    model = viewmodel.BuildModel();
                }
                // Bookings saved here are always marked as TurnRating, whatever type the record had
                // before.
                model.TurnRatingType = TurnRatingType.TurnRating;
                // Hands the entity to TurnRatingSaveChangeForEdit with the view model, the parent
                // location, the StOrMe value, the Persian date and the patient id.
                var saveResult = await TurnRatingSaveChangeForEdit(model, viewmodel, plid, viewmodel.StOrMe, persianTurnDate, patientid);
                result = Json(new { success = true, showMessage = true });
            }

            catch (Exception ex)
            {
                // The exception is written to the file log. The client receives only the inner
                // exception's message, which is null when there is no inner exception.
                ErrorLogger.ErrorInFileLogger(ex, this);
                result = Json(new { showMessage = true, success = false, message = ex.InnerException?.Message });
            }
        }
        else
        {
            // Flattens the model-state errors into pairs of message and field key, so the form can
            // show each error next to its field.
            var errors = ModelState.Keys.SelectMany(key => ModelState[key].Errors.Select(x => new { x.ErrorMessage, key })).ToList();
            result = Json(new { success = false, errors, message = GlobalResource.RecordNotSaved });
        }

        return result;
    }

    #endregion

    #region QoutaRating
    /// <summary>
    /// Paging endpoint for the ward's quota table. It returns the total count and one page of quota
    /// bookings.
    /// </summary>
    [HttpGet]
    [Authorize]
    public async Task<JsonResult> GetQoutaData(string search, string order, int offset, int limit, string sort, int locationid, string datefrom, string dateto)
    {
        List<TurnRatingQoutaViewmodel> model = new List<TurnRatingQoutaViewmodel>();
        int total = 0;
        // Replaces the Arabic-script forms of two letters with their Persian forms, so searches
        // match however the user typed them.
        if (String.IsNullOrWhiteSpace(search)) search = ""; else search = search.ToString().Replace("ي", "ی").Replace("ك", "ک");
        // A missing start date means today. A start date that fails to convert also falls back to
        // today.
        DateTime FromDate = !string.IsNullOrEmpty(datefrom) ? datefrom.ConvertShamsiToMiladi() ?? DateTime.Today : DateTime.Today;
        // A missing end date means 30 days from now. An end date that fails to convert falls back
        // to today at midnight.
        DateTime ToDate = !string.IsNullOrEmpty(dateto) ? dateto.ConvertShamsiToMiladi() ?? DateTime.Today : DateTime.Now.AddDays(30);
        // The sort label mapping matches GetData: "asc" gives the plain path, any other order
        // gives the " desc" variant, and unknown labels fall back to "InsertDate desc".
        if (sort == "قسمت")
        {
            if (order == "asc")
                model = await GetPaginateQoutaDataAsync(offset, limit, "Locations.LocationName", search, locationid, FromDate, ToDate);
            else
                model = await GetPaginateQoutaDataAsync(offset, limit, "Locations.LocationName desc", search, locationid, FromDate, ToDate);
        }
        else if (sort == "کارشناس")
        {
            if (order == "asc")
                model = await GetPaginateQoutaDataAsync(offset, limit, "Provider.LastName", search, locationid, FromDate, ToDate);
            else
                model = await GetPaginateQoutaDataAsync(offset, limit, "Provider.LastName desc", search, locationid, FromDate, ToDate);
        }
        else if (sort == "تاریخ")
        {
            if (order == "asc")
                model = await GetPaginateQoutaDataAsync(offset, limit, "TurnDate", search, locationid, FromDate, ToDate);
            else
                model = await GetPaginateQoutaDataAsync(offset, limit, "TurnDate desc", search, locationid, FromDate, ToDate);

        }
        else if (sort == "کد ملی")
        {
            if (order == "asc")
                model = await GetPaginateQoutaDataAsync(offset, limit, "Patients.NationalCode", search, locationid, FromDate, ToDate);
            else
                model = await GetPaginateQoutaDataAsync(offset, limit, "Patients.NationalCode desc", search, locationid, FromDate, ToDate);
        }
        else if (sort == "نام بیمار")
        {
            if (order == "asc")
                model = await GetPaginateQoutaDataAsync(offset, limit, "Patients.LastName", search, locationid, FromDate, ToDate);
            else
                model = await GetPaginateQoutaDataAsync(offset, limit, "Patients.LastName desc", search, locationid, FromDate, ToDate);
        }
        else
            model = await GetPaginateQoutaDataAsync(offset, limit, "InsertDate desc", search, locationid, FromDate, ToDate);

        // The total repeats the page query's filters with the search applied but without paging,
        // so it counts every matching quota row. Unlike GetData, the ward must match exactly, so a
        // locationid of 0 matches only rows whose LocationId is 0.
        total = await _Context.TurnRatingReception.Where(w => w.ParentLocationId == GetParentLocationIdFromSession()).Where(w => w.LocationId == locationid)
            .Where(w => w.TurnDate >= FromDate && w.TurnDate <= ToDate).Where(p => p.TurnRatingType == TurnRatingType.Qouta).SearchFor(search).CountAsync();

        if (limit == 0)
            limit = total;
        return Json(new { total = total, rows = model });
    }

    /// <summary>
    /// Returns one page of Qouta-type bookings for one ward within the date range. Unlike
    /// GetPaginateAsync, status is not filtered.
    /// </summary>
    private async Task<List<TurnRatingQoutaViewmodel>> GetPaginateQoutaDataAsync(int offset, int limit, string orderBy, string searchText, int locationid, DateTime datefrom, DateTime dateto)
    {
        int plid = GetParentLocationIdFromSession();
        var usr = _Context.TurnRatingReception.Where(w => w.ParentLocationId == plid).Where(w => w.LocationId == locationid)
               .Where(w => w.TurnDate >= datefrom && w.TurnDate <= dateto).Where(p => p.TurnRatingType == TurnRatingType.Qouta);
        return await usr.SearchFor(searchText).OrderByDes(orderBy).Skip(offset).Take(limit)
            .Select(s => new TurnRatingQoutaViewmodel()
            {
                AdmissionNumber = s.AdmissionNumber,
                Code = s.Code,
                InsertDate = s.InsertDate,
                Id = s.Id,
                LocationId = s.LocationId,
                Sum = s.Sum,
                PatientID = s.PatientId,
                TurnNumber = s.TurnNumber,
                LocationName = s.Locations.LocationName,
                RateId = s.Id,
                ProviderName = s.Provider.ProviderName,
                TurnTime = s.TurnTime,
                LastName = s.Patients.LastName,
                FirstName = s.Patients.FirstName,
                NationalCode = s.Patients.NationalCode,
                TurnDate = s.TurnDate,
                MobileNumber = s.Patients.TurnRatingReception.OrderByDescending(w => w.Id).FirstOrDefault(w => w.MobileNumber != null).MobileNumber,
                ReasonName = s.AdmissionReason.ReasonName,
                TurnPrice=s.Price,
                TurnRateNumber = s.TurnRateNumber,
                // the columns the quota table shows: the patient and the turn's quota
                FullName = s.Patients.LastName + " - " + s.Patients.FirstName,
                QuotaName = s.TurnRatingQuota.Select(q => q.QuotaName).FirstOrDefault()
            }).AsNoTracking().ToListAsync();
    }

    /// <summary>
    /// Returns the quota form as a partial view. A positive turnid fills it from an existing
    /// booking.
    /// </summary>
    [HttpGet]
    [Authorize(Policy = "DynamicPermission")]
    [DisplayName("ایجاد سهمیه")]
    public async Task<IActionResult> CreateQouta(int ReceptionLocationId, int turnid)
    {
        TurnRatingQoutaViewmodel vm = new TurnRatingQoutaViewmodel();
        // A ReceptionLocationId of 0 redirects to Index with a modal error before any ward lookup.
        if (ReceptionLocationId == 0)
            return RedirectToAction(actionName: "Index", new { ModalError = "مکانهای پذیرش سهمیه به درستی خوانده نشده است. صفحه را بازخوانی نمایید" });
        var location = await GetHasAccessLocationsWithReceptionType(LocationReceptionType.Quota);
        if (!location.Any())
            return RedirectToAction(actionName: "Index", new { ModalError = "مکانهای پذیرش سهمیه به درستی خوانده نشده است. صفحه را بازخوانی نمایید" });
        var currentlocation = location.FirstOrDefault(w => w.Id == ReceptionLocationId);
        // A ward that is not among the accessible Quota wards gets an empty form, with no select
        // lists filled.
        if (currentlocation == null)
            return PartialView("_CreateQouta", vm);
        // Only wards whose reception type is Quota may hold quotas.
        if (!(currentlocation.LocationReceptionType == LocationReceptionType.Quota))
            return RedirectToAction(actionName: "Index", new { ModalError = "مکانهای پذیرش سهمیه به درستی خوانده نشده است. صفحه را بازخوانی نمایید" });
        // From here the form is bound to the requested ward and the session's parent location. A
        // RateId of 0 marks a new entry.
        var plid = GetParentLocationIdFromSession();
        vm.ParentLocationID = plid;
        vm.LocationId = ReceptionLocationId;
        vm.ReceptionLocationId = ReceptionLocationId;
        vm.RateId = 0;
        var insurer = await GetInsurersAsync();
        // The existing booking is loaded only within the session's parent location. If it is
        // found, the patient's contact details and the provider list, with its provider selected,
        // are set.
        if (turnid > 0)
        {
            var model = await _Context.TurnRatingReception.Include(p => p.Patients).FirstOrDefaultAsync(w => w.Id == turnid && w.ParentLocationId == plid);
            if (model != null)
            {
                vm.RateId = model.Id;
                vm.ReceptionLocationId = model.LocationId;
                vm.PhoneNumber = model.Patients.PhoneNumber;
                vm.FirstName = model.Patients.FirstName;
                vm.LastName = model.Patients.LastName;
                vm.Gender = model.Patients.Gender;
                ViewData["ProviderID"] = new SelectList(await _provider.GetProviders(ReceptionLocationId), "PersonId", "FullName", model.ProviderId);
            }
        }
        else
        {
            // For a new quota, the provider list and the ward's admission reasons are filled, with
            // nothing preselected.
            ViewData["ProviderID"] = new SelectList(await _provider.GetProviders(ReceptionLocationId), "PersonId", "FullName");
            ViewData["ReasonID"] = new SelectList(await _Context.AdmissionReasons
                                                                       .Where(w => w.LocationID == ReceptionLocationId).ToListAsync(), "Id", "ReasonName");


        }
        return PartialView("_CreateQouta", vm);
    }
    #endregion
}
