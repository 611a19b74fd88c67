/*
 * Serves the HIS patient screens: grid searches over admissions or all patients, an exact-match
 * advanced search, create and edit forms for patients, their per-location record numbers, disease
 * and surgery history links and images, plus province, city and district lookups. Grid endpoints
 * return JSON shaped as total and rows, while create and edit return partial views whose select
 * lists and trees are rebuilt on every render. Admission searches are scoped to the parent
 * location id read from the session. Record numbers live in PatientRecords and are keyed either by
 * the chosen location or by its parent, depending on that location's IsSepratedDocuments flag. All
 * data access goes through the PortalDbContext that is also handed to the base controller.
 */
using Common.Attributes;
using Common.Utilities;
using Data;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.Extensions.Logging;
using Service;
using Service.HisRepository.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Unicode;
using System.Threading;
using System.Threading.Tasks;
using ViewModels.HIS;
using ViewModels.ReportRequiermentsViewModels;

namespace WebAppHis.Areas.HIS.Controllers
{
    /// <summary>
    /// Actions that carry Authorize with the DynamicPermission policy are gated per action. The
    /// JSON endpoints, Update and the lookup methods carry no per-action policy in this class.
    /// </summary>
    [Area("HIS")]
    [DisplayName("مدیریت بیماران| بیماران")]
    public class PatientsController : VELTEVEX.Controllers.BaseVELTEVEXController    {

        /// <summary>
        /// The same context instance is passed to the base controller, so the base helpers and this
        /// class share one change tracker per request.
        /// </summary>
        private readonly PortalDbContext _Context;
        private readonly IPatientsRepository _patients;
        private readonly IDiseaseRepository _disease;
        private readonly ISurgeryRepository _surgery;

        private readonly ILogger<PatientsController> _logger;
        /// <summary>
        /// Used only to ask whether the current user may run the CanEditDeath action before a dead
        /// patient is edited.
        /// </summary>
        private readonly Services.Contracts.ISecurityTrimmingService _security;

        private const string PatientNotFound = "بیماری با این مشخصات پیدا نشد";
        private const string PatientDuplicate = "مشخصات وارد شده تکراری است";


        // constructor
        public PatientsController(IPatientsRepository patients,
            PortalDbContext Context,
            ILogger<PatientsController> logger, IDiseaseRepository disease, ISurgeryRepository surgery, Service.Contracts.IApplicationUserManager userManager, Services.Contracts.ISecurityTrimmingService security)
            : base(userManager, Context)
        {
            // Each dependency is passed through CheckArgumentIsNull right after it is stored.
            // userManager is not kept here and goes only to the base constructor.
            _patients = patients;
            _patients.CheckArgumentIsNull(nameof(_patients));
            _Context = Context;
            _Context.CheckArgumentIsNull(nameof(_Context));

            _logger = logger;
            _logger.CheckArgumentIsNull(nameof(_logger));
            _disease = disease;
            _disease.CheckArgumentIsNull(nameof(_disease));
            _surgery = surgery;
            _surgery.CheckArgumentIsNull(nameof(_surgery));
            _security = security;
            _security.CheckArgumentIsNull(nameof(_security));
        }
        #region Public Methods
        /// <summary>
        /// Renders the shared IndexPublic1 view and tells it, through TableFieldsViewModel, which
        /// area and controller to call and that the table partial is "_Table".
        /// </summary>
        [DisplayName("سیاهه بیماران")]
        [Authorize(Policy = "DynamicPermission")]
        public  IActionResult Index()
        {


            // Route values can be missing, in which case the null-conditional call leaves the
            // variable null instead of throwing.
            var area = ControllerContext.RouteData.Values["area"]?.ToString();


            var action = ControllerContext.RouteData.Values["action"]?.ToString();
            var controller = ControllerContext.RouteData.Values["controller"]?.ToString();

            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(area, controller, "", 0, "", "", "_Table", "");


            return View("IndexPublic1");
        }
        /// <summary>
        /// Server-side paging endpoint for the admission grid. It counts matching admissions here
        /// and gets the page of rows from GetPaginateAsync, which repeats the same filters so that
        /// total and rows agree.
        /// </summary>
        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset,
            int limit, string sort, int locationid)
        {

            // Only admissions whose location has this parent location id are searched.
            var plid = GetParentLocationIdFromSession();
            var patients = new List<ViewModels.HIS.PatientViewModel>();

            // The search text must be longer than three characters. "ali" or a null search returns
            // total 0 with no rows, while "alis" goes on to the query.
            if (search?.Length > 3 && !string.IsNullOrEmpty(search))
                search = search.CleanString();
            else
                return Json(new { total = 0, rows = patients.OrderBy(t => t.Row).ToList() });

            // Counts admissions, not distinct patients, so a patient admitted twice under this
            // parent location adds 2 to the total.
            var query = _Context.Admissions
                .AsNoTracking()
                .Include(a => a.Patients)
                .ThenInclude(t => t.PatientRecords)
                .Include(a => a.Locations)
                .Where(w => w.Locations.ParentLocationID == plid);

            // Text containing a dash is read as "first-last". "Ali-Rez" needs FirstName to contain
            // "Ali" and LastName to contain "Rez". With "Ali-" the second part is empty, and
            // Contains("") matches every last name.
            if (search.Contains("-"))
            {
                var newString = search.Split("-");
                query = query.Where(w => w.Patients.LastName.Contains(newString[1])).
                    Where(w => w.Patients.FirstName.Contains(newString[0]));
            }
            else
            {
                // Without a dash, any one of national code, first name, last name, phone or
                // UnknownPatientName containing the text is enough.
                query = query.Where(t => t.Patients.NationalCode.Contains(search) ||
                           t.Patients.FirstName.Contains(search) ||
                           t.Patients.LastName.Contains(search) ||
                           t.Patients.PhoneNumber.Contains(search) ||
                           t.UnknownPatientName.Contains(search));
            }
            int count = await query.CountAsync();

            // The grid sends the column label as sort. The visit-date label maps to "VisitDate" or
            // "VisitDate desc" depending on order, and any other label maps to "InsertDate".
            switch (sort)
            {
                case "تاریخ ویزیت":
                    if (order == "asc")
                        patients = 
                        await GetPaginateAsync(offset, limit, "VisitDate", search);
                    else
                        patients = 
                        await GetPaginateAsync(offset, limit, "VisitDate desc", search);
                    break;
                default:
                    patients = 
                    await GetPaginateAsync(offset, limit, "InsertDate", search);
                    break;
            }

            if (limit == 0)
                limit = count;
            return Json(new { total = count, rows = patients });
        }

        /// <summary>
        /// Exact-match lookup limited to patients who have a record in at least one ward location
        /// the user can access. The result is returned as a pre-built JSON text.
        /// </summary>
        public async Task<JsonResult> AdvancedSearch(string firstName, string lastName, string recordNo, string nationalCode, string fromDate, string toDate)
        {


            // Ids of the ward-type locations the current user may access. They restrict both which
            // patients match and which record numbers are shown.
            var locationId = (await GetHasAccessLocationsWithReceptionType(LocationReceptionType.Ward)).Select(s => s.Id).ToList();


            string patient = "";
            // && binds tighter than ||, so the search runs when a national code is given, or when
            // both first and last name are given, or when a record number is given. Otherwise
            // patient stays "" and that empty string is returned.
            if (!string.IsNullOrEmpty(nationalCode) || !string.IsNullOrEmpty(firstName) && !string.IsNullOrEmpty(lastName) || !string.IsNullOrEmpty(recordNo))
            {
                // Patients whose national code is all zeros are excluded from this search.
                var patients = _Context.Patients.
                    Include(a=> a.PatientRecords)
                    .Where(w=>w.NationalCode != "0000000000");

                // Only the first supplied criterion is applied, in the order national code, then
                // full name, then record number. If both nationalCode and recordNo are sent, only
                // nationalCode filters.
                if (!string.IsNullOrEmpty(nationalCode))
                    patients = patients.Where(w=> w.NationalCode == nationalCode);
                else if (!string.IsNullOrEmpty(firstName) && !string.IsNullOrEmpty(lastName))
                    patients = patients.Where(w => w.LastName == lastName && w.FirstName == firstName);
                else if (!string.IsNullOrEmpty(recordNo))
                    patients = patients.Where(w=> w.PatientRecords.Any(a=>a.RecordNo == recordNo &&
                    locationId.Contains(a.LocationID)));

                // This applies on every path. Even a national code match is dropped if the patient
                // has no record in an accessible ward.
                patients=patients.Where(w=>w.PatientRecords.Any(a=>locationId.Contains(a.LocationID)));

                // RecordNo joins every record number the patient has in the accessible locations
                // with commas, for example "12,45". The nullable flags are reported as false when
                // unset.
                var result = await patients.Select(s => new PatientViewModel
                {
                    PatientId = s.Id,
                    FullName = s.LastName + " - " + s.FirstName,
                    FatherName = s.FatherName,
                    NationalCode = s.NationalCode,
                    Age = s.BirthDate.GetAge(),
                    PhoneNumber = s.PhoneNumber,
                    RecordNo = string.Join(",", s.PatientRecords.Where(w => locationId.Contains(w.LocationID)).Select(x => x.RecordNo).ToList()),
                    IsIsargar = s.IsIsargar ?? false,
                    IsDead = s.IsDead ?? false,
                    PersianDateIn = s.InsertDate.ConvertMiladiToShamsi("yyyy/MM/dd HH:mm")

                }).ToListAsync();

                // The list is serialized to text and wrapped as an object with a Patient property.
                // Json then serializes that string again, so the client receives a JSON string
                // literal and must parse its content a second time.
                patient = $"{{ \"Patient\": {JsonSerializer.Serialize(result)} }}";
            }

            return Json(patient);
        }

        /// <summary>
        /// Joins the anonymous objects with commas. string.Join calls ToString on each one, so
        /// every entry reads like "{ RecordNo = ..., LocationName = ... }".
        /// </summary>
        private async Task<string> GetAllPatientRecordNo(string nationalCode)
        {
            var locationId = (await GetHasAccessLocationsWithReceptionType(LocationReceptionType.Ward)).Select(s => s.Id).ToList();

            return string.Join(",", await _Context.PatientRecords
                .Where(w => w.NationalCode == nationalCode &&
            locationId.Contains(w.LocationID))
                .Include(i=>i.Locations).Select(s=> new { s.RecordNo,s.Locations.LocationName }).ToListAsync());
        }

        /// <summary>
        /// Builds the page of admission rows for GetData. It applies the same parent-location and
        /// search filters, projects them to view models and numbers the rows.
        /// </summary>
        private async Task<List<PatientViewModel>> GetPaginateAsync(int offset, int limit, string orderBy,
            string searchText)
        {
            var plid = GetParentLocationIdFromSession();

            // The text GetData passes in has already been cleaned once, and it is cleaned again
            // here.
            searchText = searchText.CleanString();
            var query = _Context.Admissions
                .Where(w => w.Locations.ParentLocationID == plid)
                .Include(a => a.Locations)
                .Include(a => a.Patients)
                .ThenInclude(t => t.PatientRecords)
                .Where(w => w.Id > 0);

            // Same dash handling as in GetData: the part before the dash matches FirstName and the
            // part after it matches LastName.
            if (searchText.Contains("-"))
            {
                var newString = searchText.Split("-");
                query = query.Where(w => w.Patients.LastName.Contains(newString[1])).
                    Where(w => w.Patients.FirstName.Contains(newString[0]));
            }
            else
            {
                query = query.Where(t => t.Patients.NationalCode.Contains(searchText)
                    || t.Patients.FirstName.Contains(searchText)
                    || t.Patients.LastName.Contains(searchText)
                    || t.Patients.PhoneNumber.Contains(searchText)
                    || t.UnknownPatientName.Contains(searchText));
            }

            // Newest admissions come first. offset 20 with limit 10 returns the 21st to 30th
            // admissions, and limit 0 makes Take(0) return an empty list.
            var model = await query
        .OrderByDescending(o => o.InsertDate)
        .Skip(offset).Take(limit)
        .AsNoTracking()
            .Select(s => new PatientViewModel()
            {
                PatientId = s.Patients.Id,
                FullName = s.Patients.NationalCode == "0000000000" ? "  ***  / " + s.UnknownPatientName : s.Patients.LastName + " - " + s.Patients.FirstName,
                FatherName = s.Patients.FatherName,
                NationalCode = s.Patients.NationalCode,
                Age = s.Patients.BirthDate.GetAge(),
                Description = s.Patients.Description,
                PhoneNumber = s.Patients.PhoneNumber,
                RecordNo = s.Patients.PatientRecords.Where(w => w.LocationID == plid)
                    .Select(x => x.RecordNo).FirstOrDefault(),
                IsIsargar = s.Patients.IsIsargar ?? false,
                IsDead = s.Patients.IsDead ?? false,
                PersianDateIn = s.InsertDate.ConvertMiladiToShamsi("yyyy/MM/dd HH:mm"),
                PersianVisitDate = s.VisitDate.ConvertMiladiToShamsi("yyyy/MM/dd")
            }).ToListAsync();
            // Row numbers continue from offset, so a page starting at offset 20 is numbered 21, 22
            // and so on.
            foreach (var ctx in model)
            {
                ctx.Row = ++offset;
            }
            return model;
        }
        #endregion

        #region Create Patient
        /// <summary>
        /// Prepares an empty create form. When a location is given, the form is pre-filled with
        /// that location and a newly generated record number. Trees start with nothing selected
        /// because null is passed as the selection.
        /// </summary>
        [HttpGet]
        [DisplayName("ایجاد بیمار جدید")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Create(int locationid)
        {



            var vm = new PatientViewModel();


            if (locationid > 0)
            {
                vm.LocationID = locationid;
                vm.RecordNo = await GenerateNewPatientRecord(locationid);
            }



            ViewBag.AmputationLevel = new SelectList(await _Context.AmputationLevel.OrderBy(o => o.LevelName).ToListAsync(), "Id", "LevelName");
            ViewBag.ProvinceId = new SelectList(await GetProvince(), "Id", "ProvinceName");
            ViewData["RelationId"] = new SelectList(await GetFamilyRelation(), "Id", "RelationName");
            vm.DiseaseTreeviewWithIdsViewmodel = new TreeviewWithIdsViewmodel(await _disease.GetAllDiseasesAsync(), null);
            vm.SurgeryTreeviewWithIdsViewmodel = new TreeviewWithIdsViewmodel(await _surgery.GetAllSurgeryAsync(), null);



            return PartialView("_Create", vm);
        }

        /// <summary>
        /// Saves a new patient from the AJAX form. On success it still returns the _Create partial,
        /// with a notification in TempData.
        /// </summary>
        [HttpPost]


        [AjaxOnly]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Create(PatientViewModel vm)
        {
            // The error is added under the empty key, which makes ModelState invalid, so a patient
            // with a duplicate national code is never saved.
            if (PatientExists(vm.NationalCode)) ModelState.AddModelError("", PatientDuplicate);

            if (ModelState.IsValid)
            {
                try
                {
                    Patient pt = new Patient();
                    // When a location is chosen, the repository is asked to create a record number
                    // together with the entity.
                    if (vm.LocationID.GetValueOrDefault() > 0)
                        pt = await InsertPatient(vm, true);
                    else
                        pt = await InsertPatient(vm);

                    // Assigning these collections replaces whatever history collections the
                    // repository put on the entity.
                    if (vm.DiseaseIds != null)
                        pt.PatientDiseaseHistories = vm.DiseaseIds.Select(c => new PatientDiseaseHistory { DiseaseHistoryId = c }).ToList();
                    if (vm.SurgeryIds != null)
                        pt.PatientSurgeryHistories = vm.SurgeryIds.Select(c => new PatientSurgeryHistory { SurgeryHistoryId = c }).ToList();

                    // A single SaveChangesAsync writes the patient and its history links together.
                    await _Context.Patients.AddAsync(pt);
                    await _Context.SaveChangesAsync();
                    TempData["notification"] = OperationSuccess;
                }
                catch (Exception e)
                {
                    var dt = e.Data;
                    var msg = e.Message;
                    var mdt = e.HResult;

                    // Any exception becomes a form error that includes the exception message, and
                    // the form is shown again.
                    ModelState.AddModelError("", "خطا در ذخیره اطلاعات وارد شده" + e.Message);
                }
            }
            else
            {
                // On invalid input the dropdowns are refilled with the user's choices. The city
                // list is built only when a province was chosen.
                ViewBag.ProvinceId = new SelectList(await GetProvince(), "Id", "ProvinceName", vm.ProvinceId);
                if (vm.ProvinceId.HasValue)
                    ViewBag.CityId = new SelectList(await GetCitiesListAsync(vm.ProvinceId ?? 1), "Id", "CityName", vm.CityId ?? 1);
                ViewBag.AmputationLevel = new SelectList(await _Context.AmputationLevel.OrderBy(o => o.LevelName).ToListAsync(), "Id", "LevelName", vm.AmputationLevelId);
                ViewData["RelationId"] = new SelectList(await GetFamilyRelation(), "Id", "RelationName");
            }

            // The trees are rebuilt on every path because they are not posted back. They are
            // rebuilt with no selection, so ticked items are not kept on redisplay.
            vm.DiseaseTreeviewWithIdsViewmodel = new TreeviewWithIdsViewmodel(await _disease.GetAllDiseasesAsync(), null);
            vm.SurgeryTreeviewWithIdsViewmodel = new TreeviewWithIdsViewmodel(await _surgery.GetAllSurgeryAsync(), null);
            return PartialView("_Create", vm);

        }

        /// <summary>
        /// Creates the patient entity through the repository for the session's parent location. It
        /// does not add the entity to the context; Create does that.
        /// </summary>
        private async Task<Entities.HIS.Patient> InsertPatient(PatientViewModel viewmodel, bool createRecordNo = false)
        {
            var plid = GetParentLocationIdFromSession();
            return await _patients.CreatePatientEntity(viewmodel, plid, createRecordNo);

        }

        /// <summary>
        /// Public, so it is reachable as an action too. It asks the repository for the next record
        /// number for this location under the session's parent location.
        /// </summary>
        public async Task<string> GenerateNewPatientRecord(int locationid)
        {
            var plid = GetParentLocationIdFromSession();
            return await _patients.GenerateNewPatientRecord(locationid, plid);
        }

        /// <summary>
        /// Loads a patient for the edit form. It maps nullable entity fields to defaults: BirthDate
        /// becomes today, AmputationLevelId becomes 1, FamilyRelationId becomes 1 and the flags
        /// become false.
        /// </summary>
        [DisplayName("ویرایش بیمار")]
        [Authorize(Policy = "DynamicPermission")]
        [HttpGet]
        public async Task<IActionResult> Edit(int id, int locationid)
        {
            if (id == 0)
                return NotFound();

            // Loaded without tracking because this action only reads.
            var model = await _Context.Patients
                .Include(i => i.PatientDiseaseHistories)
                .Include(i => i.PatientSurgeryHistories)
                .AsNoTracking()
                .Where(w => w.Id == id).FirstOrDefaultAsync();
            if (model == null)
                return NotFound();

            // RecordNo is filled by blocking on GetPatientRecord(...).Result inside the
            // initializer. Stored images are turned into data URIs that always carry a JPEG type,
            // whatever the bytes actually are.
            PatientViewModel vm =
                new PatientViewModel()
                {

                    PatientId = model.Id,
                    LocationID = locationid,
                    PhoneNumber = model.PhoneNumber,
                    Address = model.Address,
                    BirthDate = model.BirthDate ?? DateTime.Today,
                    PersianBirthDate = model.BirthDate.ConvertMiladiToShamsi("yyyy/MM/dd"),
                    BirthPlace = model.BirthPlace,
                    Description = model.Description,
                    EducationLevel = model.EducationLevel,
                    FirstName = model.FirstName,
                    LastName = model.LastName,
                    FatherName = model.FatherName,
                    Gender = model.Gender,
                    MaritalStatus = model.MaritalStatus,
                    NationalCode = model.NationalCode,
                    HomeTel = model.HomeTel,
                    Age = model.BirthDate.GetAge(),
                    JanbazCode = model.JanbazCode,
                    WorkPlace = model.WorkPlace,
                    SHNo = model.SHNo,
                    SHSeries = model.SHSeries,
                    PersonJob = model.PersonJob,
                    RecordNo = GetPatientRecord(model.Id, locationid).Result,
                    IsIsargar = model.IsIsargar ?? false,
                    AmputationLevelId = model.AmputationLevelId ?? 1,
                    IsDifficultDisease = model.IsDifficultDisease ?? false,
                    ProvinceId = model.ProvinceId,
                    CityId = model.CityId,
                    CityDistrictId = model.CityDistrictId,
                    BonyadRecordNo = model.BonyadRecordNo,
                    JanbazFamilyVisitType = model.VisitFamilyType.GetValueOrDefault(),
                    JanbazPercent = model.JanbazPercent,
                    TelNo1 = model.TelNo1,
                    FamilyRelationId = model.FamillyRelationId ?? 1,
                    PersonCode = model.PersonCode,
                    Religion = model.Religion,
                    Cult = model.Cult,
                    AlzheimerType = model.AlzheimerType,
                    DependenceToHelp = model.DependenceToHelp,
                    ImageBase64 = model.Image != null ? "data:image/jpeg;base64," + model.Image.ToBase64() : null,
                    SHIssue = model.SHIssue,
                    IsDead = model.IsDead ?? false,
                    PersianDeathTime = (model.DeathTime).ConvertMiladiToShamsi("yyyy/MM/dd HH:mm"),
                    DeathTime = model.DeathTime,
                    PassportImageBase64 = model.PassportImage != null ? "data:image/jpeg;base64," + model.PassportImage.ToBase64() : null,
                    DeathImageBase64 = model.DeathImage != null ? "data:image/jpeg;base64," + model.DeathImage.ToBase64() : null,
                    DeathCity = model.DeathCity,
                    DeathPlace = model.DeathPlace,
                    PassportNo = model.PassportNo,
                    Nationality = model.Nationality

                };

            // A dead patient can be edited only by users allowed the CanEditDeath action. When
            // refused, the form is returned before the trees and dropdowns are filled.
            if (model.IsDead.GetValueOrDefault())
            { 
                if (!_security.CanCurrentUserAccess("HIS", ControllerContext.ActionDescriptor.ControllerName, nameof(CanEditDeath)))
                {
                    ModelState.AddModelError("", "دسترسی 'ویرایش بیمار فوت شده' برای شما تعریف نشده است.");

                    return PartialView("_Edit", vm); 
                }
            }

            // The trees are pre-checked with the patient's current disease and surgery history
            // ids.
            vm.DiseaseTreeviewWithIdsViewmodel =
                new TreeviewWithIdsViewmodel(await _disease.GetAllDiseasesAsync(), model.PatientDiseaseHistories.Select(s => s.DiseaseHistoryId).ToArray());
            vm.SurgeryTreeviewWithIdsViewmodel =
                new TreeviewWithIdsViewmodel(await _surgery.GetAllSurgeryAsync(), model.PatientSurgeryHistories.Select(s => s.SurgeryHistoryId).ToArray());

            ViewBag.ProvinceId = new SelectList(await GetProvince(), "Id", "ProvinceName", model.ProvinceId.GetValueOrDefault());
            // With no province stored, GetValueOrDefault gives 0 and the city query looks for
            // ProvinceId 0.
            ViewBag.CityId = new SelectList(await GetCitiesListAsync(model.ProvinceId.GetValueOrDefault()), "Id", "CityName", model.CityId.GetValueOrDefault());
            ViewBag.AmputationLevel = new SelectList(await _Context.AmputationLevel.OrderBy(o => o.LevelName).ToListAsync(), "Id", "LevelName", model.AmputationLevelId);
            ViewData["RelationId"] = new SelectList(await GetFamilyRelation(), "Id", "RelationName");


            return PartialView("_Edit", vm);
        }

        /// <summary>
        /// Applies an edit in this order: identity and death-time checks, loading the tracked
        /// patient, duplicate and dead-patient permission checks, the record number, the scalar
        /// fields, the history diffs, the images, and finally UpdateAsync.
        /// </summary>
        [HttpPost]
        [AjaxOnly]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Update(PatientViewModel vm, CancellationToken cancellationToken)
        {
            if (vm.PatientId == 0)
            {
                ModelState.AddModelError("", "شناسایی بیمار انجام نشد");
                return PartialView("_Edit", vm);

            }
            // A patient marked dead must come with a death time. Without one, nothing is loaded or
            // changed.
            if ((vm.IsDead && vm?.PersianDeathTime == null) || (vm.IsDead && string.IsNullOrEmpty(vm?.PersianDeathTime)))
            {
                ModelState.AddModelError("", "لطفا زمان فوت بیمار را اطلاح نمایید");
                return PartialView("_Edit", vm);
            }
            // Patients with an all-zero national code cannot be updated.
            if (vm.NationalCode == "0000000000")
            {
                ModelState.AddModelError("", "بیمار مجهول الهویه قابل ویرایش نیست");
                return PartialView("_Edit", vm);
            }

            // Loaded with tracking, so the field changes and the history additions and removals
            // below are picked up when saving.
            var model = await _Context.Patients.Include(i => i.PatientDiseaseHistories)
                .Include(i => i.PatientSurgeryHistories).
                FirstOrDefaultAsync(w => w.Id == vm.PatientId, cancellationToken);
            if (model == null)
                return NotFound();


            // The duplicate check runs only when the submitted national code differs from the
            // stored one.
            if (model.NationalCode != vm.NationalCode && PatientExists(vm.NationalCode))
                ModelState.AddModelError("", PatientDuplicate);

            if (model.IsDead.GetValueOrDefault())
            {
                if (!_security.CanCurrentUserAccess("HIS", ControllerContext.ActionDescriptor.ControllerName, nameof(CanEditDeath)))
                {
                    ModelState.AddModelError("", "دسترسی 'ویرایش بیمار فوت شده' برای شما تعریف نشده است.");

                    return PartialView("_Edit", vm);
                }
            }



            string oldRecord = await GetPatientRecord(vm.PatientId.GetValueOrDefault(), vm.LocationID.GetValueOrDefault());

            // This clears only entries keyed "NationalCode". The duplicate error above uses the
            // empty key, so it still blocks the save.
            ModelState.Remove("NationalCode");
            if (ModelState.IsValid)
            {
                try
                {
                    #region Patient Record
                    if ((vm.RecordNo?.Trim() != null || vm.RecordNo?.Trim() != "" || vm.RecordNo != "00-00-00") && vm.LocationID.GetValueOrDefault() > 0)
                    {
                        // The form's location decides where the record lives. If
                        // IsSepratedDocuments is true, the record is keyed by that location
                        // itself; otherwise it is keyed by its parent, or by 1 when there is no
                        // parent. Example: ward 7 with parent 3 and no separate documents stores
                        // its record under 3.
                        var location = await _Context.Locations.FindAsync(vm.LocationID);
                        if (location == null)
                        {
                            ModelState.AddModelError("", "خطا در خواندن داده های مرکز. مجددا ویرایش انجام دهید.");
                            return await EditPartialViewAsync(vm, model);
                        }
                        int locationId;

                        if (location.IsSepratedDocuments == true)
                            locationId = location.Id;
                        else
                            locationId = location.ParentLocationID.GetValueOrDefault(1);

                        var records = await _Context.PatientRecords.FirstOrDefaultAsync(w => w.LocationID == locationId && w.PatientID == vm.PatientId);
                        if (records != null)
                        {
                            // An existing record number changes only if the new one is non-empty,
                            // differs, is not "00-00-00" and is not already used at that location.
                            if (!string.IsNullOrEmpty(vm.RecordNo) && records.RecordNo != vm.RecordNo && vm.RecordNo != "00-00-00")
                            {
                                if (PatientRecordExists(vm.RecordNo, locationId))
                                {
                                    ModelState.AddModelError("", "شماره پرونده تکراری است");
                                    return await EditPartialViewAsync(vm, model);
                                }

                                records.RecordNo = vm.RecordNo;
                                // Saved immediately, so the new record number stays in the
                                // database even if a later step of this update fails.
                                await _Context.SaveChangesAsync(cancellationToken);
                            }
                        }
                        else
                        {
                            // No record exists yet for this location. A new one is added to the
                            // context with the patient's stored national code, but it is not saved
                            // inside this block.
                            if (!string.IsNullOrEmpty(vm.RecordNo) && records?.RecordNo != vm.RecordNo && vm.RecordNo != "00-00-00")
                            {
                                if (PatientRecordExists(vm.RecordNo, locationId))
                                {
                                    ModelState.AddModelError("", "شماره پرونده تکراری است");
                                    return await EditPartialViewAsync(vm, model);
                                }
                                Entities.HIS.PatientRecords ptrecord = new Entities.HIS.PatientRecords
                                {
                                    RecordNo = vm.RecordNo,
                                    IsActive = true,
                                    PatientID = vm.PatientId.GetValueOrDefault(),
                                    LocationID = locationId,
                                    NationalCode = model.NationalCode
                                };
                                await _Context.PatientRecords.AddAsync(ptrecord);
                            }
                        }
                    }
                    #endregion
                    model.PhoneNumber = vm.PhoneNumber;
                    model.Address = vm.Address;
                    // The Persian birth date string is converted back. When conversion yields
                    // null, the birth date becomes today.
                    model.BirthDate = vm.PersianBirthDate.ConvertShamsiToMiladi() ?? DateTime.Today;
                    model.BirthPlace = vm.BirthPlace;
                    model.Description = vm.Description;
                    model.EducationLevel = vm.EducationLevel;
                    model.FirstName = vm.FirstName;
                    model.LastName = vm.LastName;
                    model.FatherName = vm.FatherName;
                    model.Gender = vm.Gender;
                    model.MaritalStatus = vm.MaritalStatus;
                    model.HomeTel = vm.HomeTel;
                    model.JanbazCode = vm.JanbazCode;
                    model.JanbazPercent = vm.JanbazPercent;
                    model.WorkPlace = vm.WorkPlace;
                    model.SHNo = vm.SHNo;
                    model.SHSeries = vm.SHSeries;
                    model.PersonJob = vm.PersonJob;
                    // Flags are stored as true or null, never false, matching how Edit reads null
                    // as false.
                    model.IsIsargar = vm.IsIsargar ? (bool?)true : null;
                    // Level 1 is stored as null, mirroring Edit, which shows a null level as 1.
                    model.AmputationLevelId = vm.AmputationLevelId != 1 ? vm.AmputationLevelId : null;
                    model.IsDifficultDisease = vm.IsDifficultDisease ? (bool?)true : null;
                    model.ProvinceId = vm.ProvinceId;
                    model.CityId = vm.CityId;
                    model.CityDistrictId = vm.CityDistrictId;
                    model.BonyadRecordNo = vm.BonyadRecordNo;
                    model.VisitFamilyType = vm.JanbazFamilyVisitType;
                    model.JanbazPercent = vm.JanbazPercent;
                    model.TelNo1 = vm.TelNo1;
                    model.FamillyRelationId = vm.FamilyRelationId;
                    model.IsDead = vm.IsDead ? (bool?)true : null;
                    // An empty death time clears DeathTime. Otherwise the Persian date-time text
                    // is converted.
                    model.DeathTime = string.IsNullOrEmpty(vm.PersianDeathTime) ? (DateTime?)null : vm.PersianDeathTime.ConvertShamsiToMiladi();
                    model.PersonCode = vm.PersonCode;
                    model.Religion = vm.Religion;
                    model.Cult = vm.Cult;
                    model.AlzheimerType = vm.AlzheimerType;
                    model.DependenceToHelp = vm.DependenceToHelp;
                    model.SHIssue = vm.SHIssue;
                    model.DeathCity = vm.DeathCity;
                    model.PassportNo = vm.PassportNo;
                    model.Nationality = vm.Nationality;
                    model.DeathPlace = vm.DeathPlace;

                    #region Disease
                    {
                        // Syncs links by set difference. With current {2,5} and submitted {5,9}, 9
                        // is added and 2 is removed. A null submission is treated as empty, which
                        // removes every existing link.
                        List<int> diseaseIds = new List<int>();
                        if (vm.DiseaseIds == null)
                            vm.DiseaseIds = diseaseIds.ToArray();

                        List<int> currentDiseaseValues = model.PatientDiseaseHistories.Select(r => r.DiseaseHistoryId).ToList();

                        if (!currentDiseaseValues.Any())
                            currentDiseaseValues = new List<int>();


                        List<int> newDiseaseIdsToAdd = vm.DiseaseIds.Except(currentDiseaseValues).ToList();

                        foreach (int item in newDiseaseIdsToAdd)
                            model.PatientDiseaseHistories.Add(new PatientDiseaseHistory { PatientId = model.Id, DiseaseHistoryId = item });

                        List<int> removedDiseaseIds = currentDiseaseValues.Except(vm.DiseaseIds).ToList();

                        foreach (int item in removedDiseaseIds)
                        {
                            PatientDiseaseHistory diseaseHistory = model.PatientDiseaseHistories.FirstOrDefault(r => r.DiseaseHistoryId == item);

                            if (diseaseHistory != null)
                                model.PatientDiseaseHistories.Remove(diseaseHistory);
                        }
                    }
                    #endregion
                    #region Surgery
                    {
                        // Same diff as for diseases, applied to surgery history links.
                        if (vm.SurgeryIds == null)
                            vm.SurgeryIds = new List<int>().ToArray();

                        List<int> currentSurgeryValues = model.PatientSurgeryHistories.Select(r => r.SurgeryHistoryId).ToList();

                        if (!currentSurgeryValues.Any())
                            currentSurgeryValues = new List<int>();

                        List<int> newSurgeryIdsToAdd = vm.SurgeryIds.Except(currentSurgeryValues).ToList();

                        foreach (int item in newSurgeryIdsToAdd)
                            model.PatientSurgeryHistories.Add(new PatientSurgeryHistory { PatientId = model.Id, SurgeryHistoryId = item });

                        List<int> removedSurgeryIds = currentSurgeryValues.Except(vm.SurgeryIds).ToList();

                        foreach (int item in removedSurgeryIds)
                        {
                            PatientSurgeryHistory surgeryHistory = model.PatientSurgeryHistories.FirstOrDefault(r => r.SurgeryHistoryId == item);

                            if (surgeryHistory != null)
                                model.PatientSurgeryHistories.Remove(surgeryHistory);
                        }

                    }
                    #endregion

                    // An uploaded image replaces the stored one only when IsValidFile accepts its
                    // bytes. The extension is passed with the dot turned into a space, so ".jpg"
                    // becomes " jpg". A rejected upload is ignored without an error, and no upload
                    // keeps the old image.
                    if (vm.Image != null)
                    {
                        using (var memorySteam = new MemoryStream())
                        {
                            string fileExtension = Path.GetExtension(vm.Image.FileName);
                            await vm.Image.CopyToAsync(memorySteam);
                            bool resultImage = memorySteam.ToArray().IsValidFile(FileExtensions.FileType.Image, fileExtension.Replace('.', ' '));
                            if (resultImage)
                            {
                                model.Image = memorySteam.ToArray();
                            }
                        }

                    }

                    // Passport image follows the same read, check and replace steps as the photo.
                    if (vm.PassportImage != null)
                    {
                        using (var memorySteam = new MemoryStream())
                        {
                            string fileExtension = Path.GetExtension(vm.PassportImage.FileName);
                            await vm.PassportImage.CopyToAsync(memorySteam);
                            bool resultImage = memorySteam.ToArray().IsValidFile(FileExtensions.FileType.Image, fileExtension.Replace('.', ' '));
                            if (resultImage)
                            {
                                model.PassportImage = memorySteam.ToArray();
                            }
                        }

                    }

                    // Death image follows the same read, check and replace steps as the photo.
                    if (vm.DeathImage != null)
                    {
                        using (var memorySteam = new MemoryStream())
                        {
                            string fileExtension = Path.GetExtension(vm.DeathImage.FileName);
                            await vm.DeathImage.CopyToAsync(memorySteam);
                            bool resultImage = memorySteam.ToArray().IsValidFile(FileExtensions.FileType.Image, fileExtension.Replace('.', ' '));
                            if (resultImage)
                            {
                                model.DeathImage = memorySteam.ToArray();
                            }
                        }
                    }



                    // Saves the tracked patient and everything added or removed on the context,
                    // including a record created above.
                    await _Context.UpdateAsync(model, cancellationToken);
                    TempData["notification"] = EditSuccess;
                }
                catch (DbUpdateConcurrencyException ex)
                {
                    var ex1 = ex.Message;
                    var ex2 = ex.Data;
                    var ex3 = ex.Entries.Single();
                    var dataValue = await ex3.GetDatabaseValuesAsync();
                    if (dataValue == null)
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
                        ModelState.Remove("RowVersion");
                    }
                }
            }
            // Every path that reaches this point, success included, returns the edit partial with
            // its lists rebuilt.
            return await EditPartialViewAsync(vm, model);

        }


        /// <summary>
        /// Serves as a permission marker. Its DisplayName and policy let the permission be granted,
        /// and Edit and Update check its name through the security service before touching a dead
        /// patient.
        /// </summary>
        [HttpGet]
        [DisplayName("ویرایش بیمار فوتی")]
        [Authorize(Policy = "DynamicPermission")]
        public bool CanEditDeath()
        {
            return true;
        }
        #endregion
        #region private method

        /// <summary>
        /// Rebuilds the edit form's lists. The trees use the submitted ids rather than the stored
        /// ones, and the province and city dropdowns use the stored patient's values, with the city
        /// query falling back to province 1.
        /// </summary>
        private async Task<IActionResult> EditPartialViewAsync(PatientViewModel vm, Entities.HIS.Patient model)
        {
            vm.DiseaseTreeviewWithIdsViewmodel = new TreeviewWithIdsViewmodel(await _disease.GetAllDiseasesAsync(), vm.DiseaseIds);
            vm.SurgeryTreeviewWithIdsViewmodel = new TreeviewWithIdsViewmodel(await _surgery.GetAllSurgeryAsync(), vm.SurgeryIds);

            ViewBag.ProvinceId = new SelectList(await GetProvince(), "Id", "ProvinceName", model.ProvinceId.GetValueOrDefault());
            ViewBag.CityId = new SelectList(await GetCitiesListAsync(model.ProvinceId.GetValueOrDefault(1)), "Id", "CityName", model.CityId.GetValueOrDefault());
            ViewBag.AmputationLevel = new SelectList(await _Context.AmputationLevel.OrderBy(o => o.LevelName).ToListAsync(), "Id", "LevelName", vm.AmputationLevelId);
            ViewData["RelationId"] = new SelectList(await GetFamilyRelation(), "Id", "RelationName");
            return PartialView("_Edit", vm);
        }

        /// <summary>
        /// Returns the patient's record number for the record location that locationId resolves to,
        /// or "" when the location settings or the record are missing. Example: a non-separated
        /// location whose parent is 3 reads the record stored under 3.
        /// </summary>
        private async Task<string> GetPatientRecord(int patientId, int locationId)
        {

            var locationSettings = await GetCurrentLocationSetting(locationId);
            if (locationSettings == null)
                return "";
            int locId = 0;
            if (locationSettings.IsSepratedDocuments == true)
                locId = locationId;
            else
                locId = locationSettings.ParentLocationId;

            var model = await _Context.PatientRecords.Where(w => w.PatientID == patientId &&
             w.LocationID == locId)
                .FirstOrDefaultAsync();
            if (model != null)

                return model.RecordNo;
            else
                return "";
        }

        /// <summary>
        /// Sets or creates a record number and reports the outcome as a message string instead of
        /// throwing. The record location is resolved from IsSepratedDocuments in the same way as in
        /// Update.
        /// </summary>
        public async Task<string> CreateOrUpdatePatientRecord(int patientID, int locationid, string recordno)
        {
            var location = await _Context.Locations.FindAsync(locationid);
            if (location == null)
                return "خطا در خواندن داده ها";

            int locID;
            if (location.IsSepratedDocuments == true)
                locID = locationid;
            else
                locID = location.ParentLocationID.GetValueOrDefault(1);


            var model = await _Context.PatientRecords.FirstOrDefaultAsync(w => w.LocationID == locationid &&
                w.PatientID == patientID);
            if (model != null)
            {
                // Before an existing row is overwritten, the repository is asked whether the
                // number is already used at the resolved location.
                if (PatientRecordExists(recordno, locID))
                    return "شماره پرونده تکراری است";

                model.RecordNo = recordno;
                await _Context.SaveChangesAsync();
                return "با موفقیت انجام شد";
            }
            else
            {

                // The patient must exist, because a new record copies the patient's national code
                // and stamps InsertBy with the current user's id.
                var patient = await _Context.Patients.FindAsync(patientID);
                if (patient == null)
                    return "بیمار پیدا نشد";

                Entities.HIS.PatientRecords ptrecord = new Entities.HIS.PatientRecords
                {
                    InsertBy = User.Identity.GetUserId(),
                    RecordNo = recordno,
                    IsActive = true,
                    PatientID = patientID,
                    LocationID = locID,
                    NationalCode = patient.NationalCode

                };
                _Context.PatientRecords.Add(ptrecord);
                await _Context.SaveChangesAsync();
                return "ذخیره سازی با موفقیت انجام شد";
            }
        }
        #endregion
        #region Details

        /// <summary>
        /// Shows a read-only subset of a patient's fields. An id of 0 or an unknown id gives
        /// NotFound, and the partial view is named after the action.
        /// </summary>
        public async Task<IActionResult> Details(int id)
        {
            if (id == 0)
            {
                return NotFound();
            }
            var model = await _Context.Patients.FindAsync(id);
            if (model == null)
            {
                return NotFound();
            }
            PatientViewModel vm =
               new PatientViewModel()
               {

                   PhoneNumber = model.PhoneNumber,
                   Address = model.Address,
                   BirthDate = model.BirthDate ?? DateTime.Today,
                   BirthPlace = model.BirthPlace,
                   Description = model.Description,
                   EducationLevel = model.EducationLevel,
                   FirstName = model.FirstName,
                   LastName = model.LastName,
                   FatherName = model.FatherName,
                   Gender = model.Gender,
                   MaritalStatus = model.MaritalStatus,
                   NationalCode = model.NationalCode,
                   PatientId = model.Id,
                   PersianBirthDate = model.BirthDate.ConvertMiladiToShamsi(""),
                   HomeTel = model.HomeTel,
                   Age = model.BirthDate.GetAge()
               };
            return PartialView(vm);
        }
        #endregion

        #region cityProvince
        /// <summary>
        /// Public, so it also serves as an action. Provinces are sorted by name for the dropdowns.
        /// </summary>
        public async Task<List<Entities.HIS.Province>> GetProvince()
        {


            var model = await _Context.Province.OrderBy(o => o.ProvinceName).ToListAsync();

            return model;

        }

        private async Task<List<Entities.HIS.City>> GetCitiesListAsync(int provinceid)
        {
            var model = await _Context.City.Where(w => w.ProvinceId == provinceid).OrderBy(p=>p.CityName).ToListAsync();
            return model;

        }
        /// <summary>
        /// Serves a province's cities, sorted by name, as JSON text for a dependent dropdown.
        /// Returning a string gives a plain-text response.
        /// </summary>
        public async Task<string> GetCities(int provinceid)
        {
            return JsonSerializer.Serialize(await GetCitiesListAsync(provinceid));
        }

        public async Task<List<Entities.HIS.CityDistrict>> GetCityDictrictListAsync(int cityid)
        {
            var model = await _Context.CityDistrict.Where(w => w.CityId == cityid).OrderBy(p=>p.DistrictName).ToListAsync();

            return model;

        }
        /// <summary>
        /// Serves a city's districts, sorted by name, as JSON text in the same way.
        /// </summary>
        public async Task<string> GetCityDictricts(int cityid)
        {
            return JsonSerializer.Serialize(await GetCityDictrictListAsync(cityid));


        }


        #endregion cityProvince

        #region expert methods

        /// <summary>
        /// Runs a synchronous query that matches the national code exactly.
        /// </summary>
        public bool PatientExists(string nationalcode)
        {
            return _Context.Patients.Any(e => e.NationalCode == nationalcode);
        }
        /// <summary>
        /// The bool parameter is never read; it only gives this JanbazCode lookup a different
        /// signature from the national-code one.
        /// </summary>
        public bool PatientExists(string JanbazCode, bool code)
        {
            return _Context.Patients.Any(e => e.JanbazCode == JanbazCode);
        }

        /// <summary>
        /// Delegates to the repository, which decides how uniqueness is checked per location.
        /// </summary>
        public bool PatientRecordExists(string recordNo, int locationid)
        {
            return _patients.PatientRecordExists(recordNo, locationid);
        }

        public string convUtf(int id)
        {
            return JsonSerializer.Serialize(_Context.Patients.FindAsync(id), new JsonSerializerOptions()
            {
                Encoder = JavaScriptEncoder.Create(UnicodeRanges.All)
            });
        }

        /// <summary>
        /// Family relations are sorted by RelationCode rather than by name.
        /// </summary>
        public async Task<List<Entities.HIS.FamillyRelation>> GetFamilyRelation()
        {
            return await _Context.FamillyRelations.OrderBy(o => o.RelationCode).ToListAsync();

        }
        #endregion


        /// <summary>
        /// Same as Index, but the table partial is "_TableAllIndex", which searches all active
        /// patients.
        /// </summary>
        [DisplayName("جستجوی در همه مراجعین")]
        [Authorize(Policy = "DynamicPermission")]
        public IActionResult IndexAllPatient()
        {
            var area = ControllerContext.RouteData.Values["area"]?.ToString();

            var action = ControllerContext.RouteData.Values["action"]?.ToString();
            var controller = ControllerContext.RouteData.Values["controller"]?.ToString();

            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(area, controller, "", 0, "", "", "_TableAllIndex", "");


            return View("IndexPublic1");
        }
        /// <summary>
        /// Partial-view variant of IndexAllPatient with the same table settings and no per-action
        /// policy.
        /// </summary>
        public IActionResult IndexAllPatientView()
        {
            var area = ControllerContext.RouteData.Values["area"]?.ToString();

            var action = ControllerContext.RouteData.Values["action"]?.ToString();
            var controller = ControllerContext.RouteData.Values["controller"]?.ToString();

            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(area, controller, "", 0, "", "", "_TableAllIndex", "");


            return PartialView();
        }
        /// <summary>
        /// Searches all active patients without any location or admission scope. Text with a dash
        /// matches first and last name; any other text matches last name only.
        /// </summary>
        [HttpGet]
        public async Task<JsonResult> GetDataAllPatient(string search, string order, int offset,
            int limit, string sort, int locationid)
        {

            if (search?.Length > 3 && !string.IsNullOrEmpty(search))
                search = search.CleanString();
            else
                return Json(new { total = 0, rows = new List<ViewModels.HIS.PatientViewModel>() });

            int count = 0;
            var query = _Context.Patients
                .Where(w => w.IsActive);

            if (search.Contains("-"))
            {
                var newString = search.Split("-");
                query = query.Where(w => w.LastName.Contains(newString[1])).
                    Where(w => w.FirstName.Contains(newString[0]));
            }
            else
            {
                query = query.Where(w => w.LastName.Contains(search));
            }

            // Rows are sorted by last name, then first name. limit 0 becomes int.MaxValue, so
            // every match is returned.
            var patients = await query
                .Select(s => new PatientViewModel()
                {
                    LastName = s.LastName,
                    FirstName = s.FirstName,
                    NationalCode = s.NationalCode,
                    FatherName = s.FatherName,
                    PersianBirthDate = s.BirthDate.ConvertMiladiToShamsi("yyyy/MM/dd"),
                    Age = s.BirthDate.GetAge()
                })
                .OrderBy(o => o.LastName)
                .ThenBy(t => t.FirstName)
                .Skip(offset).Take(limit == 0 ? int.MaxValue : limit)
                .ToListAsync();
            // Rows are numbered from offset + 1, just as in GetPaginateAsync.
            foreach (var ctx in patients)
            {
                ctx.Row = ++offset;
            }

            // The count runs on the filtered query without paging, so total is every match, not
            // the page size.
            if (search != "")
                count = await query.CountAsync();
            if (limit == 0)
                limit = count;
            return Json(new { total = count, rows = patients });
        }
        /// <summary>
        /// Pages admissions like GetPaginateAsync, but always applies the contains-any search and
        /// has no dash split.
        /// </summary>
        private async Task<List<PatientViewModel>> GetPaginateAllPatientAsync(int offset, int limit, string orderBy,
            string searchText)
        {
            var plid = GetParentLocationIdFromSession();
            List<PatientViewModel> patients = new List<PatientViewModel>();

            searchText = searchText.CleanString();
            patients = await _Context.Admissions
                .Where(w => w.Locations.ParentLocationID == plid)
        .Include(a => a.Locations)
        .Include(a => a.Patients)
        .ThenInclude(t => t.PatientRecords)
        .Where(t => t.Patients.NationalCode.Contains(searchText)
        || t.Patients.FirstName.Contains(searchText)
        || t.Patients.LastName.Contains(searchText)
        || t.Patients.PhoneNumber.Contains(searchText)
        || t.UnknownPatientName.Contains(searchText)
        )
        .OrderByDescending(o => o.InsertDate)
        .Skip(offset).Take(limit)
        .AsNoTracking()
            .Select(s => new PatientViewModel()
            {
                PatientId = s.Patients.Id,
                FullName = s.Patients.NationalCode == "0000000000" ? "  ***  / " + s.UnknownPatientName : s.Patients.LastName + " - " + s.Patients.FirstName,
                FatherName = s.Patients.FatherName,
                NationalCode = s.Patients.NationalCode,
                Age = s.Patients.BirthDate.GetAge(),
                Description = s.Patients.Description,
                PhoneNumber = s.Patients.PhoneNumber,
                RecordNo = s.Patients.PatientRecords.Where(w => w.LocationID == plid)
                    .Select(x => x.RecordNo).FirstOrDefault(),
                IsIsargar = s.Patients.IsIsargar ?? false,
                IsDead = s.Patients.IsDead ?? false,
                PersianDateIn = s.InsertDate.ConvertMiladiToShamsi("yyyy/MM/dd HH:mm"),
                PersianVisitDate = s.VisitDate.ConvertMiladiToShamsi("yyyy/MM/dd"),

            }).ToListAsync();
            // Row numbers continue from offset, so a page starting at offset 20 is numbered 21, 22
            // and so on.
            foreach (var ctx in patients)
            {
                ctx.Row = ++offset;
            }
            return patients;
        }


    }

}
