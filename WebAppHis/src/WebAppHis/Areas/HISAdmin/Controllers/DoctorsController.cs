/*
 * Serves the HISAdmin pages for managing doctor records: a paged and searchable list, creating and
 * editing doctors, and editing the IHIO settings stored per location. Before showing a page, each
 * action asks the base controller for the locations the current user may use, and redirects to the
 * user panel's work table when that list is empty. Listings and location trees then show only
 * those locations. Doctors are tied to locations through LocationsDoctors rows, and whenever those
 * links or their settings change, the doctors repository's per-location cache is cleared for each
 * affected location id. Creating a doctor also finds or creates the login User whose user name is
 * the national code, and an edit that deactivates a doctor also deactivates that user.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.AspNetCore.Mvc;
using Entities.HIS;
using Entities.PublicEntities;
using Microsoft.EntityFrameworkCore;
using Common.Attributes;
using Common.Utilities;
using Data;
using Entities.IdentityEntities;
using Microsoft.AspNetCore.Mvc.Rendering;
using ViewModels.HIS.HisAdmin;
using ViewModels.Location;
using ViewModels;
using System.Threading.Tasks;
using WebAppHis.Areas.Admin.Controllers;
using Service.CustomServices;
using Service.HisRepository.Interfaces;
using Service.Contracts;
using ViewModels.ReportRequiermentsViewModels;
using Service.IhioService;
using Service.IhioService.IHIO_hrx;
using Service.IhioService.FetchSubPartner;
using Service.IhioService.FetchCpartyPartners;
using System.Threading;
using Service.IhioService.CreateCPartySession.PartnerInfo;

namespace WebAppHis.Areas.HISAdmin.Controllers
{
    /// <summary>
    /// Placed in the HISAdmin area, so links and redirects resolve within that area unless another
    /// area is named, as the redirects to UserPanel do.
    /// </summary>
    [Area("HISAdmin")]
    [DisplayName("تنظیمات HIS|تعریف پزشکان")]
    public class DoctorsController : BaseAdminController
    {
        /// <summary>
        /// Database context used directly for all doctor, location-link, user and bank queries; the
        /// same instance is also handed to the base controller.
        /// </summary>
        private readonly PortalDbContext _context;
        private readonly ILocationsRepository _locationsRepository;
        /// <summary>
        /// Records each visit to the listing page in the user's page history.
        /// </summary>
        private readonly IWorkTableRepository _workTable;
        /// <summary>
        /// Gateway for the IHIO calls, used only by the three fetch actions at the end.
        /// </summary>
        private readonly IIhioRepository _ihio;
       
        /// <summary>
        /// Used only to clear the per-location doctors cache after links or IHIO settings change.
        /// </summary>
        private readonly IDoctorsRepository _doctors;

        public DoctorsController(PortalDbContext context,ILocationsRepository locationsRepository,
            IApplicationUserManager userManager, IWorkTableRepository workTable , IIhioRepository ihio
            ,IDoctorsRepository doctors
            )
            : base(userManager, context)
        {
            _context = context;
            _context.CheckArgumentIsNull(nameof(_context));
            _locationsRepository = locationsRepository;
            _locationsRepository.CheckArgumentIsNull(nameof(_locationsRepository));
            _workTable = workTable;
            _workTable.CheckArgumentIsNull(nameof(_workTable));
            _ihio = ihio;
            _doctors = doctors;
        }

        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Index()
        {
            // Route values supply the area, controller and action names that the page history and
            // the table configuration below are keyed on; each is null if the route lacks it.
            var areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            var actionName = ControllerContext.RouteData.Values["action"]?.ToString();
            var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();


            // Permitted locations of the current user; the page is only shown when there is at
            // least one.
            var validLocations = await GetPermitListLocationsAsync();

            if (!validLocations.Any()) return RedirectToAction("Index", "WorkTable", new { area = "UserPanel", message = " شما به این قسمت دسترسی ندارید و یا دسترسی شما خوانده نشده است" });


            // The session's parent location is preselected in the location drop-down and is also
            // handed to the table model.
            var plid = GetParentLocationIdFromSession();
             ViewBag.locationId = new SelectList(validLocations, "Id", "LocationName", plid);

            var work =    await _workTable.CreateUserPageHistory("تعریف پزشکان", areaName, controllerName, actionName);
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName,controllerName, EnumExtensions.GetClassDescription(typeof(Doctors)),plid,"","", "_Table", "");

            // Renders the shared IndexPublic1 view, which takes its grid setup from ViewBag rather
            // than from a model.
            return View("IndexPublic1");
        }
       
        /// <summary>
        /// Data source for the listing grid: returns JSON with the overall count in total and one
        /// page of rows in rows. offset and limit page the result, and a limit of 0 means all rows.
        /// </summary>
        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort,int locationId , bool showOrphan = false)
        {
          
            List<LocationViewModel> validLocations = await GetPermitListLocationsAsync();
            var locIds = validLocations.Select(s => s.Id).ToList();
            // A non-zero locationId narrows the filter to that one location in place of the
            // permitted list; 0 keeps every permitted location.
            if (locationId != 0) { locIds = new List<int>(); locIds.Add(locationId); }
            if (!locIds.Any()) locIds = new List<int>();

            var total = 0;
            // Orphan mode lists doctors that have no LocationsDoctors row at all, without using
            // locIds or search.
            if (showOrphan)
            {
                // 1. پزشکانی که در موقعیت‌ها تعریف شده‌اند
                var doctorLocations = await _context.LocationsDoctors
                    .Select(s => s.DoctorId)
                    .ToListAsync();

                // 2. همه پزشکان، مگر آن‌هایی که در LocationsDoctors ثبت شده‌اند (یتیمان)
                var query = _context.Doctors
                    .Where(w => !doctorLocations.Contains(w.Id));

                // Rows are ordered by FullName, which begins with the last name. A limit of 0
                // becomes int.MaxValue, so the whole remainder after offset is returned.
                List<DoctorsViewmodel> result = await query
                    .Select(s => new DoctorsViewmodel
                    {
                        Id = s.Id,
                        RegisterationNo = s.RegisterationNo,
                        NationalCode = s.NationalCode ?? "0",
                        FullName = s.LastName + ' ' + s.FirstName,
                        educationLevel = s.EducationLevel.GetEnumDisplayName(),
                        doctorFieldCategory = s.DoctorFieldCategory.FieldName,
                        doctorJobCategory = s.DoctorJobCategory.JobName,
                        IsActive = s.IsActive,
                        UserID = s.UserID ?? ""
                    })
                    .OrderBy(o => o.FullName).Skip(offset).Take(limit == 0 ? int.MaxValue : limit)
                    .ToListAsync();

                if (result.Any())
                {
                    // Row numbers continue from offset: with offset 20 the rows are numbered 21,
                    // 22 and so on. total is counted over the whole orphan query and stays 0 when
                    // this page is empty.
                    result.ForEach(s => s.Row = ++offset);
                    total = await query.CountAsync();
                }

                return Json(new { total, rows = result });
            }

            // Unfiltered total: the number of distinct doctors linked to any location in locIds,
            // with query filters switched off for this count. Distinct matters because a doctor
            // linked to two of these locations has two link rows.
            total = await _context.LocationsDoctors.Include(l => l.Locations).Where(w => locIds.Contains(w.LocationId)).IgnoreQueryFilters().Select(s => s.DoctorId).Distinct().CountAsync();


            // The search text is cleaned, and null or empty becomes "", so the Contains filters in
            // the paging query place no limit on the names.
            search = string.IsNullOrEmpty(search) ? "" : search.CleanString();
         
            // A limit of 0 asks for everything, so it is set to the unfiltered count.
            if (limit == 0) limit = total;
            List<DoctorsViewmodel> data = await GetPaginateAsync(offset, limit, " LastName  ", search, locIds);

            // When searching, total is recounted with the same location and text conditions the
            // paging query uses, so the grid's page count follows the filtered set.
            if (search != "") total = await _context.Doctors.Where(w => w.LocationsDoctors.Any(a => locIds.Contains(a.LocationId)))
                .CountAsync(w => w.LastName.Contains(search) || w.FirstName.Contains(search) || w.RegisterationNo.ToString().Contains(search) || w.NationalCode.Contains(search));

            return Json(new { total, rows = data });
        }

        /// <summary>
        /// Loads one page of doctors linked to any of locIds whose last name, first name, national
        /// code or registration number as text contains searchText. Each match is projected to a
        /// grid row; the rows are de-duplicated, ordered by FullName and then cut to the page by
        /// offset and limit.
        /// </summary>
        private async Task<List<DoctorsViewmodel>> GetPaginateAsync(int offset, int limit, string orderBy, string searchText, List<int> locIds)
        {
            var doctors = await _context.Doctors
                .Include(i => i.LocationsDoctors)
                .Include(i => i.DoctorJobCategory)
                .Include(i => i.DoctorFieldCategory)
                .Include(i => i.LocationsDoctors)
                .ThenInclude(i => i.Locations)
                .Where(w => w.LocationsDoctors.Any(a => locIds.Contains(a.LocationId)))
                .Where(w => w.LastName.Contains(searchText)
                || w.FirstName.Contains(searchText)
                || w.RegisterationNo.ToString().Contains(searchText)||w.NationalCode.Contains(searchText))
                .Select(s =>

                new DoctorsViewmodel
                {
                    Id = s.Id,
                    RegisterationNo = s.RegisterationNo,
                    NationalCode = s.NationalCode ?? "0",
                    FullName = s.LastName + ' ' + s.FirstName,
                    educationLevel = s.EducationLevel.GetEnumDisplayName(),
                    doctorFieldCategory = s.DoctorFieldCategory.FieldName,
                    doctorJobCategory = s.DoctorJobCategory.JobName,
                    IsActive = s.IsActive,
                    UserID = s.UserID ?? ""
                }).
                Distinct()
                .OrderBy(o => o.FullName)
                .Skip(offset).Take(limit)
                .AsNoTracking()
                .ToListAsync();

            if (doctors.Any())
            {
                foreach (var item in doctors)
                {
                    // Numbering continues from the page start: offset 40 gives rows 41, 42 and so
                    // on.
                    item.Row = ++offset;
                }

            }

            return doctors;
        }

        /// <summary>
        /// Shows the stored doctor entity itself; a missing id and an id with no doctor both give
        /// 404.
        /// </summary>
        public async Task<IActionResult> Details(int? id)
        {
            if (id == null)
            {
                return NotFound();
            }

            var doctors = await _context.Doctors
                .FirstOrDefaultAsync(m => m.Id == id);
            if (doctors == null)
            {
                return NotFound();
            }

            return View(doctors);
        }

        [HttpGet]
        [DisplayName("ایجاد")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Create()
        {
            ModelState.Remove("BirthDate");


            // Creation is only offered to users with at least one permitted location; others are
            // sent back to the work table with a message.
            var validLocations = await GetPermitListLocationsAsync();

            if (!validLocations.Any()) return RedirectToAction("Index", "WorkTable", new { area = "UserPanel", message = " شما به این قسمت دسترسی ندارید و یا دسترسی شما خوانده نشده است" });


            DoctorsViewmodel viewmodel = new DoctorsViewmodel();

            // The full location tree is cut down to nodes whose id is permitted, so the checkbox
            // tree offers only locations the user may assign.
            List<TreeViewmodel<int>> locations = await _locationsRepository.GetAllLocationsAsync();
            var validLocationsIds = validLocations.Select(s => s.Id).ToList();

            var locationsValidity = locations.Where(w => validLocationsIds.Contains(w.id)).ToList();
            viewmodel.TreeViewWithIds = new TreeviewWithIdsViewmodel(locationsValidity);
            // Drop-downs for job, field and bank, each sorted by name; nothing is preselected on a
            // new form.
            ViewBag.Job = new SelectList(await GetDoctorJob(), "Id", "JobName");
            ViewBag.Field = new SelectList(await GetDoctorFields(), "Id", "FieldName");
            ViewBag.Bank = new SelectList(await _context.Banks.OrderBy(o => o.BankName).ToListAsync(), "Id", "BankName");

            return View(viewmodel);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Create(DoctorsViewmodel vm)
        {
            // BirthDate is dropped from validation; the date arrives as PersianBirthDate and is
            // converted below.
            ModelState.Remove("BirthDate");
            if (ModelState.IsValid)
            {

                // A doctor counts as a duplicate when any stored doctor has the same registration
                // number or the same national code. In that case the form is rebuilt with the
                // permitted tree, the drop-downs and the error.
                if (DoctorsExists(vm.RegisterationNo, vm.NationalCode))
                {
                    ModelState.AddModelError("", "نظام پزشکی / کد ملی تکراری است");

                    var validLocations = await GetPermitListLocationsAsync();

                    if (!validLocations.Any()) return RedirectToAction("Index", "WorkTable", new { area = "UserPanel", message = " شما به این قسمت دسترسی ندارید و یا دسترسی شما خوانده نشده است" });

                    List<TreeViewmodel<int>> locations = await _locationsRepository.GetAllLocationsAsync();
                    var validLocationsIds = validLocations.Select(s => s.Id).ToList();

                    var locationsValidity = locations.Where(w => validLocationsIds.Contains(w.id)).ToList();
                    vm.TreeViewWithIds = new TreeviewWithIdsViewmodel(locationsValidity);

                    ViewBag.Job = new SelectList(await GetDoctorJob(), "Id", "JobName");
                    ViewBag.Field = new SelectList(await GetDoctorFields(), "Id", "FieldName");
                    ViewBag.Bank = new SelectList(await _context.Banks.OrderBy(o => o.BankName).ToListAsync(), "Id", "BankName");
                    return View(vm);
                };
                try
                {
                    // Locations checked in the tree become link rows; their DoctorId is filled in
                    // when they are saved together with the new doctor.
                    if (vm.Ids != null)
                        vm.LocationsDoctors = vm.Ids.Select(c =>
                            new LocationsDoctors() { LocationId = c }
                        ).ToList();
                    else
                    {
                        // default location

                        var plid = this.GetParentLocationIdFromSession();
                        // With no location chosen, the doctor is linked to the session's parent
                        // location, so every new doctor gets at least one link.
                        vm.LocationsDoctors = new List<LocationsDoctors>()
                        {
                            new LocationsDoctors()
                                { LocationId = plid }
                        };
                    }

                    
                    // Dates arrive in the Persian (Shamsi) calendar and are stored converted.
                    // LicenseValidityDate stays null when no Persian license date was entered.
                    var doctors = new Doctors
                    {
                        FirstName = vm.FirstName,
                        LastName = vm.LastName,
                        RegisterationNo = vm.RegisterationNo,
                        DoctorJobId = vm.DoctorJobCategoryId,
                        DoctorFieldId = vm.DoctorFieldCategoryId,
                        Gender = vm.Gender,
                        PhoneNumber = vm.PhoneNumber,
                        NationalCode = vm.NationalCode,
                        UserID = vm.UserID,
                        EducationLevel = vm.EducationLevel,
                        LocationsDoctors = vm.LocationsDoctors,
                        BirthDate = vm.PersianBirthDate.ConvertShamsiToMiladi(),
                        FatherName = vm.FatherName,
                        AccountNo = vm.AccountNo,
                        Sheba = vm.Sheba,
                        BankId = vm.BankId,
                        Address = vm.Address,
                        Email = vm.Email,
                        MatabNo = vm.MatabNo,
                        TelNo1 = vm.TelNo1,
                        SharePercentage = vm.SharePercentage,
                        TaxPercentage = vm.TaxPercentage,
                        InsurerPercentage = vm.InsurerPercentage,
                        MoeenCode = vm.MoeenCode,
                        TafzilCode = vm.TafzilCode,
                        LicenseValidityDate = vm.PersianLicenseValidityDate?.ConvertShamsiToMiladi()
                    };
                    // The login account is matched by a user name equal to the national code,
                    // which is also the UserName given to a new account.
                    var isExistUsers = await _context.Users.FirstOrDefaultAsync(w => w.UserName == vm.NationalCode);
                    if (isExistUsers == null)
                    {
                        User row = new User
                        {
                            FirstName = vm.FirstName,
                            LastName = vm.LastName,
                            RegisterationNo = vm.RegisterationNo.ToString(),
                            Gender = vm.Gender,
                            EducationLevel = Entities.Person.EducationLevel.Unknown,
                            MaritalStatus = Entities.Person.MaritalStatus.UnDefine,
                            PhoneNumber = vm.PhoneNumber,
                            Email = vm.Email.IsNullOrWhitespace() ? vm.NationalCode + "@email.com" : vm.Email,
                            NormalizedEmail = vm.Email.IsNullOrWhitespace() ? vm.NationalCode + "@EMAIL.COM" : vm.Email,
                            PasswordHash = "AQAAHSVEIDbQVIQHOQqcMxKNCJGdhEdcjvCaUYiJn+cVbIeInSSrl8EEC34OUyjhha+g5icvdIQ/F2Ni+y==",
                            ParentLocationId = 1,
                            Description = "پزشک : " + vm.EducationLevel.GetEnumDisplayName(),
                            IsActive = true,
                            UserName = vm.NationalCode,
                            NationalCode = vm.NationalCode,
                            
                        };
                        // Attached through the navigation property, so the user is inserted
                        // together with the doctor and the doctor's UserID is taken from it.
                        doctors.User = row;
                    }
                    else
                    {
                        // An existing account is reused: its registration number is updated and
                        // the doctor points at it. This change to the tracked user is written by
                        // the same save as the doctor.
                        isExistUsers.RegisterationNo = vm.RegisterationNo.ToString();
                        doctors.UserID = isExistUsers.Id;
                    }


                    // A single SaveChangesAsync writes the doctor, its location links and any new
                    // user.
                    await _context.AddAsync(doctors);
                    await _context.SaveChangesAsync();

                    // Invalidate the cache
                    RemoveDoctorsLocationsCache(vm.LocationsDoctors.Select(s => s.LocationId).ToList());

                    // The cache is cleared only after a successful save, then the user returns to
                    // the listing.
                    return RedirectToAction(nameof(Index));
                }
                catch (Exception)
                {
                    // Any failure while saving is shown as a generic storage error on the same
                    // form.
                    ModelState.AddModelError("", "خطای ذخیره سازی");
                    return View(vm);
                }

              
            }

            // Invalid model: the drop-downs are rebuilt with the posted choices preselected, and
            // the tree below keeps the posted location ids checked.
            ViewBag.Job = new SelectList(await GetDoctorJob(), "Id", "JobName", vm.DoctorJobCategoryId);
            ViewBag.Field = new SelectList(await GetDoctorFields(), "Id", "FieldName", vm.DoctorFieldCategoryId);
            ViewBag.Bank = new SelectList(await _context.Banks.OrderBy(o => o.BankName).ToListAsync(), "Id", "BankName", vm.BankId);
            {
                var validLocations = await GetPermitListLocationsAsync();

                if (!validLocations.Any()) return RedirectToAction("Index", "WorkTable", new { area = "UserPanel", message = " شما به این قسمت دسترسی ندارید و یا دسترسی شما خوانده نشده است" });


                List<TreeViewmodel<int>> locations = await _locationsRepository.GetAllLocationsAsync();

                var validLocationsIds = validLocations.Select(s => s.Id).ToList();

                var locationsValidity = locations.Where(w => validLocationsIds.Contains(w.id)).ToList();
                vm.TreeViewWithIds = new TreeviewWithIdsViewmodel(locationsValidity, vm.Ids);
            }
            return View(vm);

        }

        [HttpGet]
        [DisplayName("ویرایش")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Edit(int? id)
        {
            // Both a missing id and 0 give 404.
            if (id == null || id == 0)
            {
                return NotFound();
            }

            var model = await _context.Doctors.FindAsync(id);
            if (model == null)
            {
                // An unknown id renders an empty form with an error rather than a 404.
                ModelState.AddModelError("", "اطلاعات پزشک معتبر نیست");
                return View(new DoctorsViewmodel());
            }
            // Copies the entity into the form model. Missing job, field or bank ids fall back to
            // 1, and missing birth or license dates show today's date in the Persian calendar.
            // Saving the form unchanged therefore stores those fallbacks.
            var viewmodel = new DoctorsViewmodel
            {
                Id = model.Id,
                FirstName = model.FirstName,
                LastName = model.LastName,
                RegisterationNo = model.RegisterationNo,
                DoctorJobCategoryId = model.DoctorJobId ?? 1,
                DoctorFieldCategoryId = model.DoctorFieldId ?? 1,
                Gender = model.Gender,
                PhoneNumber = model.PhoneNumber,
                NationalCode = model.NationalCode,
                UserID = model.UserID,
                EducationLevel = model.EducationLevel,
                PersianBirthDate = model.BirthDate?.ConvertMiladiToShamsi() ?? DateTime.Now.ConvertMiladiToShamsi(),
                FatherName = model.FatherName,
                AccountNo = model.AccountNo,
                Sheba = model.Sheba,
                BankId = model.BankId ?? 1,
                Address = model.Address,
                Email = model.Email,
                MatabNo = model.MatabNo,
                TelNo1 = model.TelNo1,
                SharePercentage = model.SharePercentage,
                TaxPercentage = model.TaxPercentage,
                InsurerPercentage = model.InsurerPercentage,
                MoeenCode = model.MoeenCode,
                TafzilCode = model.TafzilCode,
                PersianLicenseValidityDate = model.LicenseValidityDate?.ConvertMiladiToShamsi() ?? DateTime.Now.ConvertMiladiToShamsi(),
                IsActive = model.IsActive,
                Description = model.Description
            };


            var vm = viewmodel;
            var validLocations = await GetPermitListLocationsAsync();

            if (!validLocations.Any()) return RedirectToAction("Index", "WorkTable", new { area = "UserPanel", message = " شما به این قسمت دسترسی ندارید و یا دسترسی شما خوانده نشده است" });

            List<TreeViewmodel<int>> locations = await _locationsRepository.GetAllLocationsAsync();
            var validLocationsIds = validLocations.Select(s => s.Id).ToList();
            var locationsValidity = locations.Where(w => validLocationsIds.Contains(w.id)).ToList();
            // The doctor's current links, used to pre-check the tree. Because of DefaultIfEmpty, a
            // doctor with no links yields a single 0 instead of an empty list.
            var locationsDoctors = await _context.LocationsDoctors
                    .Where(w => w.DoctorId == model.Id)
                    .Select(s => s.LocationId).DefaultIfEmpty()
                    .ToListAsync()
                ;
            vm.TreeViewWithIds = new TreeviewWithIdsViewmodel(locationsValidity, locationsDoctors.ToArray());


            // The drop-downs preselect the doctor's stored job, field and bank.
            ViewBag.Job = new SelectList(await GetDoctorJob(), "Id", "JobName", vm.DoctorJobCategoryId);
            ViewBag.Field = new SelectList(await GetDoctorFields(), "Id", "FieldName", vm.DoctorFieldCategoryId);
            ViewBag.Bank = new SelectList(await _context.Banks.OrderBy(o => o.BankName).ToListAsync(), "Id", "BankName", vm.BankId);


            
            return View(vm);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Edit(int id, DoctorsViewmodel vm, CancellationToken cancellationToken)
        {
            // The route id must match the posted model id, otherwise 404.
            if (id != vm.Id)
            {
                return NotFound();
            }


            // PhoneNumber is excluded from validation, so an edit passes without it.
            ModelState.Remove("PhoneNumber");
            if (ModelState.IsValid)
            {
                // Loads the doctor with its location links tracked, so links added to that
                // collection below are saved with the doctor.
                var model = await _context.Doctors.Include(i => i.LocationsDoctors).Where(w => w.Id == vm.Id).FirstOrDefaultAsync(cancellationToken);

                if (model == null) return NotFound();

                // The duplicate check runs only when the registration number was changed, and
                // DoctorsExists matches either the registration number or the national code.
                if (!model.RegisterationNo.Equals(vm.RegisterationNo) && DoctorsExists(vm.RegisterationNo, vm.NationalCode))
                {
                    ModelState.AddModelError("", "نظام پزشکی تکراری است");

                    return View(vm);
                };
                if (vm.Ids == null)
                {
                    // default location

                    var plid = this.GetParentLocationIdFromSession();
                    // No checked location means the session's parent location, as in Create.
                    vm.Ids = new[] { plid };
                }
                // Delete old locations

                // St Handle locations
                var currentLocationsValues = model.LocationsDoctors.Select(r => r.LocationId).ToList() ?? [];

                // Links are synced by set difference. With stored {3, 5} and posted {5, 7}, 3 is
                // removed, 7 is added, and 5 is left untouched.
                var removedLocations = currentLocationsValues.Except(vm.Ids).ToList();
                if (removedLocations.Any())
                {
                    var removeIds = await _context.LocationsDoctors.Where(w =>
                        removedLocations.Contains(w.LocationId) && w.DoctorId == vm.Id).ToListAsync(cancellationToken);

                    // Removed links are deleted and saved right away, before the other field
                    // changes are written.
                    _context.RemoveRange(removeIds);
                    await _context.SaveChangesAsync(cancellationToken);
                }

                // New links go into the tracked collection and are written with the doctor by the
                // UpdateAsync call below.
                var newLocationsToAdd = vm.Ids.Except(currentLocationsValues).ToList();
                foreach (var item in newLocationsToAdd)
                {
                    model.LocationsDoctors.Add(new LocationsDoctors()
                    {
                        DoctorId = model.Id, LocationId = item
                    });
                }
                // End Handle locations

                model.FirstName = vm.FirstName;
                model.LastName = vm.LastName;
                model.RegisterationNo = vm.RegisterationNo;
                model.DoctorJobId = vm.DoctorJobCategoryId;
                model.DoctorFieldId = vm.DoctorFieldCategoryId;
                model.Gender = vm.Gender;
                model.PhoneNumber = vm.PhoneNumber;
                model.NationalCode = vm.NationalCode;
                model.UserID = vm.UserID;
                model.EducationLevel = vm.EducationLevel;
                // BirthDate is always set from the posted Persian date; only the license date may
                // become null.
                model.BirthDate = vm.PersianBirthDate.ConvertShamsiToMiladi();
                
                model.FatherName = vm.FatherName;
                model.AccountNo = vm.AccountNo;
                model.Sheba = vm.Sheba;
                model.BankId = vm.BankId;
                model.Address = vm.Address;
                model.Email = vm.Email;
                model.MatabNo = vm.MatabNo;
                model.TelNo1 = vm.TelNo1;
                model.SharePercentage = vm.SharePercentage;
                model.TaxPercentage = vm.TaxPercentage;
                model.InsurerPercentage = vm.InsurerPercentage;
                model.MoeenCode = vm.MoeenCode;
                model.TafzilCode = vm.TafzilCode;
                model.Description = vm.Description;
                model.LicenseValidityDate = vm.PersianLicenseValidityDate?.ConvertShamsiToMiladi();

                model.IsActive = vm.IsActive;


                // if model not active make user inactive
                if (!vm.IsActive)
                {
                    // Deactivating a doctor also deactivates the user whose id is the doctor's
                    // UserID, as just set from the form. Activating a doctor leaves the user's
                    // state as it is.
                    var user = await _context.Users.Where(w => w.Id == model.UserID).FirstOrDefaultAsync(cancellationToken);
                    if (user != null)
                    {
                        user.IsActive = false;
                        await _context.UpdateAsync(user, cancellationToken);

                    }

                }
              

                // Writes the doctor's changed fields together with the added links.
                await _context.UpdateAsync(model, cancellationToken);

                // Invalidate the cache
                RemoveDoctorsLocationsCache(removedLocations);
                // Caches are cleared for both removed and added locations; locations kept
                // unchanged are not cleared.
                RemoveDoctorsLocationsCache(newLocationsToAdd);

                return RedirectToAction(nameof(Index));
            }
            // Invalid model: the form is rebuilt with the posted choices selected and the posted
            // location ids checked in the tree.
            ViewBag.Job = new SelectList(await GetDoctorJob(), "Id", "JobName", vm.DoctorJobCategoryId);
            ViewBag.Field = new SelectList(await GetDoctorFields(), "Id", "FieldName", vm.DoctorFieldCategoryId);
            ViewBag.Bank = new SelectList(await _context.Banks.OrderBy(o => o.BankName).ToListAsync(), "Id", "BankName", vm.BankId);

            var validLocations = await GetPermitListLocationsAsync();

            if (!validLocations.Any()) return RedirectToAction("Index", "WorkTable", new { area = "UserPanel", message = " شما به این قسمت دسترسی ندارید و یا دسترسی شما خوانده نشده است" });

            List<TreeViewmodel<int>> locations = await _locationsRepository.GetAllLocationsAsync();

            var validLocationsIds = validLocations.Select(s => s.Id).ToList();

            var locationsValidity = locations.Where(w => validLocationsIds.Contains(w.id)).ToList();
            vm.TreeViewWithIds = new TreeviewWithIdsViewmodel(locationsValidity, vm.Ids);

            return View(vm);

        }


        /// <summary>
        /// Synchronous check over all doctors: true when any doctor has this registration number or
        /// this national code.
        /// </summary>
        private bool DoctorsExists(int registerationNo, string nationalCode)
        {
            return _context.Doctors.Any(e => e.RegisterationNo == registerationNo || e.NationalCode == nationalCode);
        }
       
        /// <summary>
        /// Job categories sorted by name, for the drop-down.
        /// </summary>
        private async Task<List<DoctorJobCategory>> GetDoctorJob() => await _context.DoctorJobCategories.OrderBy(o => o.JobName).ToListAsync();

        /// <summary>
        /// Field categories sorted by name, for the drop-down.
        /// </summary>
        private async Task<List<DoctorFieldCategory>> GetDoctorFields() => await _context.DoctorFieldCategories.OrderBy(o => o.FieldName).ToListAsync();

        [HttpGet]
        public async Task<IActionResult> RenderDoctorLocationDetails(int id)
        {
            // One row per link of this doctor, holding the location, its parent location's name
            // and the IHIO settings stored on the link. IsIhioSaveReception becomes 1 only when it
            // is true; null and false both give 0.
            var model = await _context.LocationsDoctors
                    .Where(w => w.DoctorId == id)
                    .Include(i => i.Locations)
                    .ThenInclude(t => t.Parent)
                    .Include(i => i.Doctors)
                    .ThenInclude(t => t.DoctorFieldCategory)
                    .Select(s => new LocationsDoctorsViewmodel
                    {
                        Id = s.DoctorId,
                        LocationId = s.LocationId,
                        LocationName = s.Locations.LocationName,
                        ParentLocationName = s.Locations.Parent.LocationName,
                        FullName = s.Doctors.FirstName + " " + s.Doctors.LastName,
                        DoctorFieldCategoryName = s.Doctors.DoctorFieldCategory.FieldName,
                        RegisterationNo = s.Doctors.RegisterationNo,
                        IhioUserName = s.IhioUserName,IhioPassword = s.IhioPassword
                        ,IhioCpartyItemId = s.IhioCpartyItemId,
                        IhioPartnerItemId = s.IhioPartnerItemId,
                        IhioCPartyId = s.IhioCPartyId,
                        IhioPartnerId = s.IhioPartnerId,
                        IsIhioSaveReception = s.IsIhioSaveReception ?? false ? 1 : 0
                       
                    })

                    .ToListAsync()
                ;

            // With no links, the partial is rendered with an empty model and an error.
            if (!model.Any())
            {
                ModelState.AddModelError("", "برای این پزشک هیچ مرکزی تعیین نشده است");

                return PartialView("_RenderDoctorLocationDetails", new LocationsDoctorsViewmodel());
            }
            // The header fields come from the first row, since every row belongs to the same
            // doctor.
            var vm = new LocationsDoctorsViewmodel()
            {
                Id = id,
                FullName = model.FirstOrDefault().FullName,
                RegisterationNo = model.FirstOrDefault().RegisterationNo,
                LocationsDoctorsViewmodels = model,
                DoctorFieldCategoryName = model.FirstOrDefault().DoctorFieldCategoryName
            };
            return PartialView("_RenderDoctorLocationDetails", vm);

        }

        [HttpPost]
        [AjaxOnlyAttribute]
        public async Task<IActionResult> RenderDoctorLocationDetails(LocationsDoctorsViewmodel vm)
        {
            // These arrays are optional in the form and are removed from validation; below, each
            // one is applied only when it was posted with at least one element.
            ModelState.Remove("IhioCPartyIds");
            ModelState.Remove("IhioPartnerIds");
            ModelState.Remove("IsIhioSaveReceptions");
            ModelState.Remove("IsIhioSave");
            
            if (!ModelState.IsValid) return PartialView("_RenderDoctorLocationDetails", vm);
            
            // Loads the doctor's links as tracked entities, so the loop's changes are written by
            // the save below.
            var model = await _context.LocationsDoctors
                .Where(w => w.DoctorId == vm.Id)
                .ToListAsync()
                ;

            if (!model.Any())
            {
                ModelState.AddModelError("", "برای این پزشک هیچ مرکزی تعیین نشده است");
                return PartialView("_RenderDoctorLocationDetails", vm);
            }

            // The posted arrays are parallel: position i of each array belongs to the link whose
            // LocationId is LocationIds[i]. For example, with LocationIds {4, 9},
            // IhioPartnerItemIds[1] is written to the link for location 9.
            for (var i = 0; i < vm.LocationIds.Length; i++)
            {
                // Partner and cparty item ids are written on every pass, without a length check.
                model.FirstOrDefault(w => w.LocationId == vm.LocationIds[i]).IhioPartnerItemId =
                    vm.IhioPartnerItemIds[i];

                model.FirstOrDefault(w => w.LocationId == vm.LocationIds[i]).IhioCpartyItemId =
                    vm.IhioCpartyItemIds[i];
                if (vm.IhioUserNames?.Length > 0)
                    model.FirstOrDefault(w => w.LocationId == vm.LocationIds[i]).IhioUserName =
                        vm.IhioUserNames[i];
                if (vm.IhioPasswords?.Length > 0)
                    model.FirstOrDefault(w => w.LocationId == vm.LocationIds[i]).IhioPassword =
                        vm.IhioPasswords[i];
                // An empty id is stored as null; any other value is parsed as an integer.
                if (vm.IhioCPartyIds?.Length > 0)
                    model.FirstOrDefault(w => w.LocationId == vm.LocationIds[i]).IhioCPartyId =
                        vm.IhioCPartyIds[i].IsNullOrEmpty() ? (int?)null : int.Parse(vm.IhioCPartyIds[i]);
                if (vm.IhioPartnerIds?.Length > 0)
                    model.FirstOrDefault(w => w.LocationId == vm.LocationIds[i]).IhioPartnerId =
                        vm.IhioPartnerIds[i].IsNullOrEmpty() ? (int?)null : int.Parse(vm.IhioPartnerIds[i]);

                // The save flag is true only for the text "1".
                if (vm.IsIhioSave?.Length > 0)
                    model.FirstOrDefault(w => w.LocationId == vm.LocationIds[i]).IsIhioSaveReception=
                        vm.IsIhioSave[i] == "1";
                 
            }

            // Caches of the posted locations are cleared, then the changed links are saved.
            if(vm.LocationIds.Any()) RemoveDoctorsLocationsCache(vm.LocationIds.ToList());
            _context.UpdateRange(model);
            await _context.SaveChangesAsync();
            // The returned partial gets an empty row list.
            vm.LocationsDoctorsViewmodels = new List<LocationsDoctorsViewmodel>();
            return PartialView("_RenderDoctorLocationDetails", vm);
        }

        /// <summary>
        /// Forwards to the IHIO repository and returns its sub-partner answer as JSON; the next two
        /// actions follow the same pattern.
        /// </summary>
        public async Task<IActionResult> FetchIhioSubPartnerItemId()
        {
            SubPartner model = await _ihio.FetchSubPartner();

            return Json(model);
        }
        /// <summary>
        /// Passes the given id to the IHIO cparty lookup.
        /// </summary>
        public async Task<IActionResult> FetchIhioCpartyItemId(string id)
        {
            CpartyPartners model = await _ihio.FetchCparty(id);

            return Json(model);
        }
        /// <summary>
        /// Opens a cparty session with the given IHIO user name and password and returns the
        /// response as JSON.
        /// </summary>
        public async Task<IActionResult> GetIhioPartnerId(string IhioUserName,string IhioPassword)
        {
            CPartyResponse model = await _ihio.CreateCPartySession(IhioUserName, IhioPassword);

            return Json(model);
        }
        // Helper method to invalidate cache
        private void RemoveDoctorsLocationsCache(List<int> locationIds)
        {
            // Clears the doctors repository's cache once per location id; an empty list clears
            // nothing.
            foreach (var locId in locationIds)
            {
                _doctors.RemoveDoctorsLocationsCache(locId);
            }
        }
    }
}
