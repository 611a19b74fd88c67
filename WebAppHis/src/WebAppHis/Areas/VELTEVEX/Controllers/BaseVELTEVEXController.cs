/*
 * Base controller for the VELTEVEX area that gives derived controllers shared helpers, most built
 * on the inherited session and role helpers. Location lookups combine the parent location id from
 * the session with the location ids the user's roles grant. Service category lookups are limited
 * to categories priced at that parent location unless told to ignore the contract. Stored
 * procedures run through the inherited RunQuery: each method fills a dictionary of named
 * parameters, builds the exec text from its keys, and passes the same dictionary as the values.
 * Two of those results are exported as Excel files with MiniExcel.
 */
using Common.Utilities;
using Data;
using Entities.HIS;
using Entities.LocationsEntities;
using Entities.ReportsEntities;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using MiniExcelLibs;
using Service.Contracts;
using System.Data;
using System.Text.Json;
using ViewModels.HIS;

namespace WebAppHis.Areas.VELTEVEX.Controllers
{
    [Area("VELTEVEX")]
    public class BaseVELTEVEXController : WebAppHis.Controllers.BaseController
    {
        /// <summary>
        /// Kept references to the same user manager and context handed to the base constructor, for
        /// use by this class's own queries.
        /// </summary>
        IApplicationUserManager _userManager;
        PortalDbContext _context;
        public BaseVELTEVEXController(IApplicationUserManager userManager, PortalDbContext context) : base(userManager, context)
        {
            _userManager = userManager;
            _context = context;
        }


        /// <summary>
        /// Passes the reception type straight to the user manager, which decides the accessible
        /// locations.
        /// </summary>
        public async Task<List<ViewModels.Location.LocationViewModel>> GetHasAccessLocationsWithReceptionType(LocationReceptionType receptionType)
        {
            return await _userManager.GetHasAccessLocationsWithReceptionType(receptionType);
        }

        /// <summary>
        /// A null id is forwarded as is; the user manager decides what null means.
        /// </summary>
        public async Task<List<ViewModels.Location.LocationViewModel>> GetHasAccessLocationsDrugstores(int? id = null)
        {
            return await _userManager.GetHasAccessLocationsDrugstore(id);
        }

        /// <summary>
        /// Returns null, not an empty list, when the session has no parent location (0), so callers
        /// must null-check. A null ParentLocationID is read as 0, and plid is non-zero past the
        /// guard, so locations without a parent never match. The query runs first into entity
        /// objects; the base64 image conversion and the false defaults for nullable flags are
        /// applied in memory afterwards.
        /// </summary>
        public async Task<List<ViewModels.Location.LocationViewModel>> GetHasAccessLocationsByReceptionType(LocationReceptionType receptionType)
        {
            var plid = GetParentLocationIdFromSession();
            if (plid == 0) return null;
            var hasAccessLocationId = await GetLocationRolesIdByIdAsync();

            var locations = await _context.Locations
            .Where(w => hasAccessLocationId.Contains(w.Id) && (w.ParentLocationID ?? 0) == plid && w.LocationReceptionType == receptionType)
            .Select(s => new Entities.LocationsEntities.Locations
            {
                Id = s.Id,
                LocationName = s.LocationName,
                Image = s.Image,
                InPatientAdmit = s.InPatientAdmit,
                OutPatientAdmit = s.OutPatientAdmit,
                UnderCarePatientAdmit = s.UnderCarePatientAdmit,
                LocationReceptionType = s.LocationReceptionType,
                ParentLocationID = s.ParentLocationID,
                IsDisableDoctor = s.IsDisableDoctor,
                EnableSecondProvider = s.EnableSecondProvider,
                EnableSaveRelatedAdmissionInfo = s.EnableSaveRelatedAdmissionInfo
            }).ToListAsync();
            // A location with InPatientAdmit null appears with InPatientAdmit false; the other
            // nullable flags are handled the same way.
            var res = locations.Select(s => new ViewModels.Location.LocationViewModel()
            {
                Id = s.Id,
                LocationName = s.LocationName,
                Image = s.Image.ToBase64(),
                InPatientAdmit = s.InPatientAdmit ?? false,
                OutPatientAdmit = s.OutPatientAdmit ?? false,
                UnderCarePatientAdmit = s.UnderCarePatientAdmit ?? false,
                LocationReceptionType = s.LocationReceptionType,
                ParentLocationId = s.ParentLocationID,
                IsDisableDoctor = s.IsDisableDoctor ?? false,
                EnableSecondProvider = s.EnableSecondProvider ?? false,
                EnableSaveRelatedAdmissionInfo = s.EnableSaveRelatedAdmissionInfo ?? false,
            }).ToList();
            return res;
        }

        /// <summary>
        /// Filters to accessible children of the session parent with LocationActivityTypeID 1,
        /// excluding the Manager reception type. The whole chain stays an IQueryable, so the
        /// filters and both projections run as a single query at ToList.
        /// </summary>
        public async Task<List<ViewModels.Location.LocationViewModel>> GetHasAccessLocationsWithReceptionType_Old()
        {
            var plid = GetParentLocationIdFromSession();
            if (plid == 0) return null;
            var hasAccessLocationId = await GetLocationRolesIdByIdAsync();

            var locations = _context.Locations.Where(w => hasAccessLocationId.Contains(w.Id) && w.ParentLocationID == plid)
                .Where(w => w.LocationActivityTypeID == 1).Select(s => new Entities.LocationsEntities.Locations
                {
                    Id = s.Id,
                    LocationName = s.LocationName,
                    Image = s.Image,
                    InPatientAdmit = s.InPatientAdmit,
                    OutPatientAdmit = s.OutPatientAdmit,
                    UnderCarePatientAdmit = s.UnderCarePatientAdmit,
                    LocationReceptionType = s.LocationReceptionType,
                    ParentLocationID = s.ParentLocationID,
                    IsDisableDoctor = s.IsDisableDoctor,
                    EnableSecondProvider = s.EnableSecondProvider,
                    EnableSaveRelatedAdmissionInfo = s.EnableSaveRelatedAdmissionInfo
                }).Where(w => w.LocationReceptionType != LocationReceptionType.Manager);
            var res = locations.Select(s => new ViewModels.Location.LocationViewModel()
            {
                Id = s.Id,
                LocationName = s.LocationName,
                Image = s.Image.ToBase64(),
                InPatientAdmit = s.InPatientAdmit ?? false,
                OutPatientAdmit = s.OutPatientAdmit ?? false,
                UnderCarePatientAdmit = s.UnderCarePatientAdmit ?? false,
                LocationReceptionType = s.LocationReceptionType,
                ParentLocationId = s.ParentLocationID,
                IsDisableDoctor = s.IsDisableDoctor ?? false,
                EnableSecondProvider = s.EnableSecondProvider ?? false,
                EnableSaveRelatedAdmissionInfo = s.EnableSaveRelatedAdmissionInfo ?? false,
            }).ToList();
            return res;
        }

        /// <summary>
        /// Checks membership only among the parent locations returned by the inherited
        /// GetHasAccessParentLocations for the given parent. For example, locationid 7 yields true
        /// only if some entry there has LocationId 7.
        /// </summary>
        public async Task<bool> GetPermitListLocationsAsync(int locationid, int? parentlocation = null)
        {
            var validLocation = await GetHasAccessParentLocations(parentlocation);
            if (!validLocation.Any(w => w.LocationId == locationid))
            {
                return false;
            }
            return true;
        }

        public async Task<List<ViewModels.Location.LocationViewModel>> GetPermitLocationsByAdmissionAsync(AdmissionType admissionType, int parentLocationId)
        {
            return await _userManager.GetPermitLocationsByAdmissionAsync(admissionType, parentLocationId);
        }

        /// <summary>
        /// Yields the rows whose id equals locationId, but only if the user's roles grant that id.
        /// Returns null both when the role id list is null and when nothing matches. It never
        /// returns an empty list.
        /// </summary>
        public async Task<List<Entities.LocationsEntities.Locations>> GetHasAccessChildLocations(int locationId)
        {
            var hasAccessLocationId = await GetLocationRolesIdByIdAsync();
            if (hasAccessLocationId == null)
            {
                return null;
            }

            var validLocation = await _context.Locations.Where(w => hasAccessLocationId.Contains(w.Id) && w.Id == locationId)
                .ToListAsync();
            return !validLocation.Any() ? null : validLocation;
        }

        /// <summary>
        /// The empty area route value keeps the redirect from inheriting the current VELTEVEX area.
        /// </summary>
        public IActionResult ReturnToHomePage()
        {
            return RedirectToAction(actionName: "Index", controllerName: "Home",
                   routeValues: new { area = "" });
        }

        /// <summary>
        /// Fills the dropdown from the accessible parent locations, using LocationId as the value
        /// and LocationName as the text, and returns only the partial view.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> ChangeWorkPlace()
        {
            ViewBag.Locations = new SelectList(await GetHasAccessParentLocations(), "LocationId",
                "LocationName");
            return PartialView("_ChangeWorkPlace");
        }

        [HttpPost]
        public async Task<IActionResult> ChangeWorkPlace(ViewModels.Location.LocationTypeViewModel vm)
        {
            // LocationID 0 means nothing was chosen, so a model-level error is added and the
            // partial is shown again.
            if (vm.LocationID == 0)
            {
                ModelState.AddModelError(string.Empty, "لطفا انتخاب نمایید ....");
                return PartialView("_ChangeWorkPlace");
            }

            // The user manager is called with changeLocation set to true to switch the signed-in
            // user to the chosen location. The user then goes to the UserPanel work table with a
            // message that embeds the chosen location's name.
            await _userManager.UserCanLogin(User?.Identity?.GetUserId()!, vm.LocationID, changeLocation: true);
            TempData["notification"] = "لطفا صبر کنید ....";
            return RedirectToAction("Index", "WorkTable", new { area = "UserPanel", msg = $"به '{vm.LocationName}' خوش آمدید ... " });
        }

        /// <summary>
        /// Private by default accessibility, so it is not exposed as an action. It sends the user
        /// to the Admin area sign-in page.
        /// </summary>
        IActionResult CheckSign()
        {
            return RedirectToAction(actionName: "SignIn", controllerName: "User", routeValues: new { area = "Admin" });
        }

        /// <summary>
        /// The procedure name is joined into SQL text, so only word characters, dots and square
        /// brackets are allowed. For example, dbo.[rpt_X] passes, while a name with a space,
        /// semicolon or quote fails and the callers return null.
        /// </summary>
        private static bool IsValidProcedureName(string storedProcedureName)
        {
            return !string.IsNullOrWhiteSpace(storedProcedureName)
                && System.Text.RegularExpressions.Regex.IsMatch(storedProcedureName, @"^[\w\.\[\]]+$");
        }

        /// <summary>
        /// NonAction keeps this public helper out of routing. An admission id of 0 or a rejected
        /// name gives null without touching the database.
        /// </summary>
        [NonAction]
        public async Task<object> GetStoredProcedureDataForAdmission(long admissionId, string storedProcedureName, CancellationToken cancellationToken)
        {
            Dictionary<string, object> dic = new();
            if (admissionId == 0) return null;
            if (!IsValidProcedureName(storedProcedureName)) return null;
            dic.Add("@AdmissionID", admissionId);

            // The exec text lists the parameter names in dictionary order. With one entry it
            // becomes "exec name @AdmissionID", and the value is bound from the same dictionary.
            List<string> dicparams = new List<string>();
            foreach (KeyValuePair<string, object> entry in dic)
            {
                dicparams.Add(entry.Key);
            }

            var data = await RunQuery("exec " + storedProcedureName + " " +
            string.Join(",", dicparams), dic, cancellationToken);
            return data;
        }
        /// <summary>
        /// Same flow as GetStoredProcedureDataForAdmission, except the RunQuery result is
        /// serialized to a JSON string and returned as an object.
        /// </summary>
        [NonAction]
        public async Task<object> GetStoredProcedureDataForAdmissionsJson(long admissionId, string storedProcedureName, CancellationToken cancellationToken)
        {
            Dictionary<string, object> dic = new();
            if (admissionId == 0) return null;
            if (!IsValidProcedureName(storedProcedureName)) return null;
            dic.Add("@AdmissionID", admissionId);

            List<string> dicparams = new List<string>();
            foreach (KeyValuePair<string, object> entry in dic)
            {
                dicparams.Add(entry.Key);
            }

            var data = await RunQuery("exec " + storedProcedureName + " " +
            string.Join(",", dicparams), dic, cancellationToken);

            return JsonSerializer.Serialize(data);
        }

        /// <summary>
        /// Yields the active group categories that pass two filters: they have a price row for the
        /// session parent location, and they are listed for the doctor field at the given
        /// locationId. Here the session location and the argument are separate values. A
        /// doctorFieldId of 0 gives an empty list with no query. The results are sorted by name.
        /// </summary>
        public async Task<List<Entities.HIS.MasterServiceGroupCategory>> GetGroupCategories(int doctorFieldId, int locationId)
        {
            var plid = GetParentLocationIdFromSession();
            if (doctorFieldId == 0)
            {
                return new List<Entities.HIS.MasterServiceGroupCategory> { };
            }
            // The category id lists are loaded first and then used in Contains. EF Core turns each
            // Contains into an IN over those ids.
            var servicesGroupId = await _context.MasterServicePriceView.AsNoTracking().Where(w => w.LocationId == plid).Select(s => s.GroupCategoryId).Distinct()
                .ToListAsync();
            var doctorFieldServices = await _context.DoctorFieldServices
                .Where(w => w.LocationId == locationId && w.DoctorFieldId == doctorFieldId)
                .Select(s => s.SubCategoryId).ToListAsync();
            var model = await _context.MasterServiceGroupCategory.AsNoTracking().Where(w => w.IsActive)
                .Where(w => servicesGroupId.Contains(w.Id))
                .Where(w => doctorFieldServices.Contains(w.Id))
                .OrderBy(o => o.GroupCategoryName).ToListAsync();
            return model;
        }

        /// <summary>
        /// With ignoreContract set, every active category is returned and price rows are not
        /// checked. Otherwise only categories with a price row at the session parent location are
        /// kept.
        /// </summary>
        public async Task<List<Entities.HIS.MasterServiceGroupCategory>> GetGroupCategories(int id = 0, bool ignoreContract = false)
        {
            var plid = GetParentLocationIdFromSession();
            if (ignoreContract)
            {

                var allmodel = await _context.MasterServiceGroupCategory.AsNoTracking().Where(w => w.IsActive)
      .OrderBy(o => o.GroupCategoryName).ToListAsync();
                return allmodel;
            }
            var servicesGroupId = await _context.MasterServicePriceView.AsNoTracking().Where(w => w.LocationId == plid).Select(s => s.GroupCategoryId).Distinct()
                .ToListAsync();
            // An id of 0 keeps every category with a positive id, while an id of 5, for example,
            // keeps only category 5.
            var model = await _context.MasterServiceGroupCategory.AsNoTracking().Where(w => w.IsActive)
                .Where(w => servicesGroupId.Contains(w.Id))
                .Where(w => id == 0 ? w.Id > 0 : w.Id == id)
                .OrderBy(o => o.GroupCategoryName).ToListAsync();
            return model;

        }

        /// <summary>
        /// Returns JSON text, not objects: an array of SubCategoryId and SubCategoryName pairs,
        /// sorted by name. An id of 0 gives a single serialized string instead of an array, so
        /// callers must handle both shapes.
        /// </summary>
        public async Task<string> GetSubCategories(int id, bool ignoreContract = false)
        {
            if (id == 0)
            {
                var json7 = JsonSerializer.Serialize<string>("موردی یافت نشد");
                return json7;
            }
            // Skips the price check and lists all active subcategories of the group.
            if (ignoreContract)
            {
                var list1 = await _context.MasterServiceSubCategory.AsNoTracking().OrderBy(o => o.SubCategoryName)
                    .Where(w => w.GroupCategoryId == id && w.IsActive)

                    .Select(s => new
                    {
                        SubCategoryId = s.Id,
                        SubCategoryName = s.SubCategoryName
                    })
                   .ToListAsync();
                var json8 = JsonSerializer.Serialize(list1);
                return json8;
            }

            // Otherwise only subcategories that have a price row at the session parent location
            // are kept.
            var plid = GetParentLocationIdFromSession();
            var servicesSubCategoryId = await _context.MasterServicePriceView.AsNoTracking().Where(w => w.LocationId == plid)
                .Select(s => s.SubCategoryId).Distinct()
                .ToListAsync();
            var model = await _context.MasterServiceSubCategory.AsNoTracking().OrderBy(o => o.SubCategoryName)
                .Where(w => servicesSubCategoryId.Contains(w.Id) && w.IsActive)
                .Where(w => w.GroupCategoryId == id)

                .Select(s => new
                {
                    SubCategoryId = s.Id,
                    SubCategoryName = s.SubCategoryName
                })
               .ToListAsync();
            var json = JsonSerializer.Serialize(model);
            return json;
        }

        /// <summary>
        /// Builds the parameters for OpenOrCloseMultipeAdmissionStatus. A missing from date becomes
        /// today at 00:00, and a missing to date becomes today at 23:59:59. A given to date is
        /// moved to 23:59:59 of that day, so the whole day is included. The signed-in user's id is
        /// recorded as the changer, and AccountStatusType defaults to 0 when null.
        /// </summary>
        [NonAction]
        public async Task<object> RunQueryOpenOrCloseMultipleAdmissionStatus(CloseMultipleAdmissionAccountStatusViewmodel viewmodel,CancellationToken cancellationToken)
        {
            Dictionary<string, object> dic = new();
            if (viewmodel.PersianVisitDateFrom != null) dic.Add("@VisitDateFrom", viewmodel.PersianVisitDateFrom.ConvertShamsiToMiladi());
            else dic.Add("@VisitDateFrom", DateTime.Today);
            if (viewmodel.PersianVisitDateTo != null) dic.Add("@VisitDateTo", viewmodel.PersianVisitDateTo.ConvertShamsiToMiladi()?.AddHours(23).AddMinutes(59).AddSeconds(59));
            else dic.Add("@VisitDateTo", DateTime.Today.AddHours(23).AddMinutes(59).AddSeconds(59));

            var userId = User.Identity?.GetUserId();
            dic.Add("@ChangeStatusBy", userId);
            dic.Add("@locationsIds", viewmodel?.LocationId);
            dic.Add("@AccountStatusType", viewmodel?.AccountStatusType ?? 0);
            dic.Add("@InsuranceSectionComment", viewmodel?.InsuranceSectionComment);
            dic.Add("@InsuranceSectionMonthEnum", viewmodel?.InsuranceSectionMonthEnum);
            dic.Add("@InsurerIds", viewmodel?.InsurerId);
            dic.Add("@UserIds", viewmodel?.UserId);
            dic.Add("@DoctorIds", viewmodel?.DoctorId);

            // Every key is added even when its value is null, so the exec text always lists the
            // same ten parameters in the order they were added.
            List<string> dicparams = new List<string>();
            foreach (var entry in dic)
            {
                dicparams.Add(entry.Key);
            }

            var data = await RunQuery("exec OpenOrCloseMultipeAdmissionStatus " + string.Join(",", dicparams), dic, cancellationToken);

            return data;

        }

        /// <summary>
        /// Loads every dashboard procedure row with its location and report category. One pass
        /// groups the rows by ParentReportId into ViewBag.ReportCategories, naming each group by
        /// the first row's category ReportName. A second pass groups the rows by LocationID into
        /// one view model per location. The location name, image, type display name and RelatedLink
        /// all come from that group's first row.
        /// </summary>
        public async Task<List<ViewModels.Location.LocationViewModel>> GetLocationHasDefineReport(bool canShowInManagementDashboard = false)
        {

            var storedprocedures = await _context.LocationDashbordSP.Include(i => i.locations)
                .Include(i => i.DashboardReportCategory).ToListAsync();

            var reportCategories = storedprocedures.GroupBy(g => g.ParentReportId).Select(s => new
            {
                ParentReportID = s.Key,
                ParentReportName = s
            }).ToList();
            List<ViewModels.ReportRequiermentsViewModels.DashboardReportCategoryViewModel> ObjectList = new List<ViewModels.ReportRequiermentsViewModels.DashboardReportCategoryViewModel>();
            foreach (var item in reportCategories)
            {
                var vm = new ViewModels.ReportRequiermentsViewModels.DashboardReportCategoryViewModel
                {
                    ParentReportID = item.ParentReportID,

                    ParentReportName = item.ParentReportName.FirstOrDefault().DashboardReportCategory.ReportName

                };
                ObjectList.Add(vm);
            }
            ViewBag.ReportCategories = ObjectList;


            // A location with three procedure rows yields one entry, and its RelatedLink is the
            // link of whichever row comes first.
            var LocationsGroups = storedprocedures.GroupBy(g => g.LocationID).Select(s => new
            {
                LocationId = s.Key,
                data = s,
            }).ToList();
            List<ViewModels.Location.LocationViewModel> listLocations = new List<ViewModels.Location.LocationViewModel>();
            foreach (var item in LocationsGroups)
            {
                var vm = new ViewModels.Location.LocationViewModel
                {
                    Id = item.LocationId,
                    LocationName = item.data.FirstOrDefault().locations.LocationName,
                    Image = item.data.FirstOrDefault().locations.Image.ToBase64(),
                    baseLocationType = item.data.First().locations.baseLocationTypes.GetEnumDisplayName(),
                    RelatedLink = item.data.FirstOrDefault().DashboardReportCategory.RelatedLink

                };
                listLocations.Add(vm);
            }
            return listLocations;
        }


        /// <summary>
        /// Same two groupings as the other overload, limited to rows whose category type matches. A
        /// null ReportCategoryType is treated as 0.
        /// </summary>
        public async Task<List<ViewModels.Location.LocationViewModel>> GetLocationHasDefineReport(ReportCategoryType categoryType)
        {
            var storedprocedures = await _context.LocationDashbordSP.Include(i => i.locations)
                .Include(i => i.DashboardReportCategory)
                .Where(w => (w.DashboardReportCategory.ReportCategoryType ?? 0) == categoryType)
                .ToListAsync();

            var reportCategories = storedprocedures.GroupBy(g => g.ParentReportId).Select(s => new
            {
                ParentReportID = s.Key,
                ParentReportName = s
            }).ToList();
            List<ViewModels.ReportRequiermentsViewModels.DashboardReportCategoryViewModel> ObjectList = new List<ViewModels.ReportRequiermentsViewModels.DashboardReportCategoryViewModel>();
            foreach (var item in reportCategories)
            {
                var vm = new ViewModels.ReportRequiermentsViewModels.DashboardReportCategoryViewModel
                {
                    ParentReportID = item.ParentReportID,

                    ParentReportName = item.ParentReportName.FirstOrDefault().DashboardReportCategory.ReportName

                };
                ObjectList.Add(vm);
            }
            ViewBag.ReportCategories = ObjectList;


            var LocationsGroups = storedprocedures.GroupBy(g => g.LocationID).Select(s => new
            {
                LocationId = s.Key,
                data = s,
            }).ToList();
            List<ViewModels.Location.LocationViewModel> listLocations = new List<ViewModels.Location.LocationViewModel>();
            foreach (var item in LocationsGroups)
            {
                var vm = new ViewModels.Location.LocationViewModel
                {
                    Id = item.LocationId,
                    LocationName = item.data.FirstOrDefault().locations.LocationName,
                    Image = item.data.FirstOrDefault().locations.Image.ToBase64(),
                    baseLocationType = item.data.First().locations.baseLocationTypes.GetEnumDisplayName(),
                    RelatedLink = item.data.FirstOrDefault().DashboardReportCategory.RelatedLink,
                };
                listLocations.Add(vm);
            }
            return listLocations;
        }

        /// <summary>
        /// First finds the role ids at the given locations that have a claim whose value contains
        /// controllersName1, or controllersName2 when it is not empty. This is a substring match,
        /// so a name like "Drug" also matches "DrugStore". It then lists the users in those roles
        /// as "LastName FirstName" with their ids.
        /// </summary>
        public async Task<List<Entities.Person.PersonFullName>> AdmissionUsers(List<int> locationIds, string controllersName1, string controllersName2 = "")
        {
            var hasLocationRoleId = await _context.LocationRoles.Where(w => locationIds.Contains(w.LocationId))
            .Include(i => i.Role).ThenInclude(t => t.Claims).Where(w => w.Role.Claims.Any(w => w.ClaimValue!.Contains(controllersName1)) ||
            (!string.IsNullOrEmpty(controllersName2) && w.Role.Claims.Any(w => w.ClaimValue!.Contains(controllersName2)))).Select(s => s.RoleID).ToListAsync();
            // No matching role gives an empty list without running the user query.
            if (!hasLocationRoleId.Any()) return new List<Entities.Person.PersonFullName>();
            // Distinct collapses a user who holds several matching roles into one entry.
            var res = await _context.UserRoles.Where(w => hasLocationRoleId.Contains(w.RoleId))
                .Include(i => i.User)
                .Select(s => new Entities.Person.PersonFullName { FullName = s.User.LastName + " " + s.User.FirstName, PersonId = s.UserId }).Distinct().ToListAsync();
            return res;
        }


        /// <summary>
        /// Returns null for location 0. Each date is moved to 16:00 on the day before, so a from
        /// day D starts at 16:00 on D-1 and a to day E ends at 16:00 on E. A missing date falls
        /// back to today. The Persian date strings are rebuilt from these shifted values, and the
        /// doctor and user filters are added only when they are non-empty.
        /// </summary>
        public async Task<FileStreamHttpResult> DrugListToExcel(int locationId, string persianFromDate, string persianToDate, string doctorIds, string userIds, CancellationToken cancellationToken)
        {
            Dictionary<string, object> dic = new();
            if (locationId == 0) return null;
            dic.Add("@locationId", locationId);
            DateTime fDate = (persianFromDate.ConvertShamsiToMiladi() ?? DateTime.Now).Date.AddDays(-1).AddHours(16);
            dic.Add("@FromDate", fDate);
            DateTime tDate = (persianToDate.ConvertShamsiToMiladi() ?? DateTime.Now).Date.AddHours(16);
            dic.Add("@ToDate", tDate);
            dic.Add("@PersianFromDate", fDate.ConvertMiladiToShamsi());
            dic.Add("@PersianToDate", tDate.ConvertMiladiToShamsi());

            if (doctorIds?.Length > 0) dic.Add("@doctorIds", doctorIds);
            if (userIds?.Length > 0) dic.Add("@userId", userIds);


            // Each entry is written as @name=@name, so the procedure's parameters are bound by
            // name and the order of entries does not matter here.
            List<string> dicParams = new List<string>();
            foreach (var entry in dic)
            {
                dicParams.Add(entry.Key + "=" + entry.Key);
            }

            var data = await RunQuery("exec rpt_GetDrugList " + string.Join(",", dicParams), dic, cancellationToken);

            // MiniExcel writes the rows to the memory stream. Seeking back to the start lets the
            // file result read the workbook from its first byte.
            var memoryStream = new System.IO.MemoryStream();

            await memoryStream.SaveAsAsync(data, cancellationToken: cancellationToken);
            memoryStream.Seek(0, System.IO.SeekOrigin.Begin);

            return TypedResults.File(memoryStream, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", "todos.xlsx");

        }


        /// <summary>
        /// Uses the same date shifting and optional filters as DrugListToExcel, but writes the
        /// parameter names without the name= form. The exec text therefore binds them by position
        /// in the order they were added.
        /// </summary>
        public async Task<FileStreamHttpResult> ExportVisitReason(int locationId, string persianFromDate, string persianToDate, string doctorIds, string userIds, CancellationToken cancellationToken)
        {
            Dictionary<string, object> dic = new();
            if (locationId == 0) return null;
            dic.Add("@locationId", locationId);
            DateTime fDate = (persianFromDate.ConvertShamsiToMiladi() ?? DateTime.Now).Date.AddDays(-1).AddHours(16);
            dic.Add("@FromDate", fDate);
            DateTime tDate = (persianToDate.ConvertShamsiToMiladi() ?? DateTime.Now).Date.AddHours(16);
            dic.Add("@ToDate", tDate);
            dic.Add("@PersianFromDate", fDate.ConvertMiladiToShamsi());
            dic.Add("@PersianToDate", tDate.ConvertMiladiToShamsi());

            if (doctorIds?.Length > 0) dic.Add("@doctorIds", doctorIds);
            if (userIds?.Length > 0) dic.Add("@userIds", userIds);


            List<string> dicParams = new List<string>();
            foreach (var entry in dic)
            {
                dicParams.Add(entry.Key);
            }

            var data = await RunQuery("exec rpt_GetVisitWithReason " + string.Join(",", dicParams), dic, cancellationToken);

            // The stream is rewound after writing, so the downloaded VisitReason.xlsx contains the
            // whole workbook.
            var memoryStream = new System.IO.MemoryStream();

            await memoryStream.SaveAsAsync(data, cancellationToken: cancellationToken);
            memoryStream.Seek(0, System.IO.SeekOrigin.Begin);

            return TypedResults.File(memoryStream, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", "VisitReason.xlsx");

        }
    }
}
