/*
 * Lets administrators manage a location's dashboard stored-procedure records in the
 * LocationDashbordSP set, each tied to a DashboardReportCategory, through a page plus AJAX partial
 * views. Index renders the page shell. GetSP feeds it paged, sorted, searched JSON rows built by
 * GetPaginateLocationDashboardSPAsync. Render returns the edit form partial, which posts to
 * CreateOrUpdate, and Delete and DeleteConfirmed show and carry out removal. All actions share the
 * injected PortalDbContext, and the form actions fill ViewBag.SubReport from GetNotDefinedReport
 * so only report categories not yet used by the location can be picked.
 */
using Entities.HIS;
using Entities.LocationsEntities;
using Entities.ReportsEntities;
using Common.Attributes;
using Common.Utilities;
using Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using Service.HisRepository.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using ViewModels.Location;

namespace WebAppHis.Areas.Admin.Controllers
{
    /// <summary>
    /// The DisplayName texts on the class and on the actions are the labels used alongside the
    /// DynamicPermission policy that several actions require.
    /// </summary>
    [Area("Admin")]
    [DisplayName("مدیریت سامانه|StoredProcedure های داشبورد")]
    public class LocationDashbordSPController : BaseAdminController
    {

        private readonly PortalDbContext _context;
        /// <summary>
        /// Used only by GetNotDefinedReport, to read the records already defined for a location.
        /// </summary>
        private readonly ILocationsRepository _locationsRepository;
        /// <summary>
        /// Message text added as a model error whenever a requested procedure id is zero or matches
        /// no record.
        /// </summary>
        public string ProcedureNotFound = "ProcedureNotFound";

        public LocationDashbordSPController(PortalDbContext context, ILocationsRepository locationsRepository, IApplicationUserManager userManager) : base(userManager, context)
        {
            _context = context;
            _context.CheckArgumentIsNull(nameof(_context));
            _locationsRepository = locationsRepository;
        }

        /// <summary>
        /// Builds the page for one location: it looks the location up, fills a TableFieldsViewModel
        /// with the current area, controller and the entity's class description, and renders
        /// IndexPublic1. The table on that page pulls its rows from GetSP.
        /// </summary>
        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Index(int id)
        {
            // An id of 0 is what model binding gives for a missing or non-numeric id, so it is
            // rejected before querying.
            if (id == 0)
                return NotFound();
            var model = await _context.Locations.FindAsync(id);
            if (model == null)
                return NotFound();
            // A location with a parent is not a centre; the page still renders, but with an alert
            // that the feature applies only to centres.
            if (model.ParentLocationID != null)
            {
                ViewBag.Alert = "در حال حاضر این ویژگی فقط برای مراکز قابل انجام است.";
            }
            var AreaName = ControllerContext.RouteData.Values["area"]?.ToString();
            var actionname = ControllerContext.RouteData.Values["action"]?.ToString();
            var Controller = ControllerContext.RouteData.Values["controller"]?.ToString();
            var TableFieldsViewModel = new ViewModels.ReportRequiermentsViewModels.TableFieldsViewModel(AreaName, Controller, typeof(LocationDashbordSP).GetClassDescription(), id);

            TableFieldsViewModel.FieldObject = new LocationDashboardSPViewModels(model.Id, model.ParentLocationID);
            // For a top-level location ParentLocationID is null, and calling ToString on an empty
            // nullable yields an empty string, so Field1 is "" there.
            TableFieldsViewModel.Field1 = model.ParentLocationID.ToString();
            ViewBag.TableFieldsViewModel = TableFieldsViewModel;
            return View("IndexPublic1", TableFieldsViewModel.FieldObject);
        }

        /// <summary>
        /// JSON source for the location's table. It counts the rows, picks a sort key from the sort
        /// and order strings, fetches one page, and returns an object with total and rows
        /// properties.
        /// </summary>
        public async Task<IActionResult> GetSP(int offset, int limit, string sort, string order, string searchText, int locationID)
        {
            if (locationID == 0)
            {
                return NotFound();
            }

            // Unfiltered count for the location; it is replaced below when a search is active, so
            // total always matches the filtered row set.
            var total = await _context.LocationDashbordSP.Where(w => w.LocationID == locationID).CountAsync();
            if (!searchText.HasValue())
                searchText = "";
            // A limit of 0 means return every row: with 12 records and limit 0, the page query
            // becomes Take(12).
            if (limit == 0)
                limit = total;

            List<LocationDashboardSPViewModels> dashbordSPs;

            if (order == "نام نمایشی")
            {
                if (order == "asc")
                    dashbordSPs = await GetPaginateLocationDashboardSPAsync(offset, limit, "ProcedureDisplayName", searchText, locationID);
                else
                    dashbordSPs = await GetPaginateLocationDashboardSPAsync(offset, limit, "ProcedureDisplayName desc", searchText, locationID);

            }
            else if (sort == "نام پروسیجر")
            {
                if (order == "asc")
                    dashbordSPs = await GetPaginateLocationDashboardSPAsync(offset, limit, "ProcedureName", searchText, locationID);
                else
                    dashbordSPs = await GetPaginateLocationDashboardSPAsync(offset, limit, "ProcedureName desc", searchText, locationID);
            }
            else if (sort == "DbName")
            {
                if (order == "asc")
                    dashbordSPs = await GetPaginateLocationDashboardSPAsync(offset, limit, "DbName", searchText, locationID);
                else
                    dashbordSPs = await GetPaginateLocationDashboardSPAsync(offset, limit, "DbName desc", searchText, locationID);
            }
            else
            {
                // Any unrecognised sort column falls back to ascending DbName order.
                dashbordSPs = await GetPaginateLocationDashboardSPAsync(offset, limit, "DbName", searchText, locationID);
            }
            ;
            // The filter repeats the one in GetPaginateLocationDashboardSPAsync (procedure name,
            // IP address or database name contains the text). Keep the two in step, or the pager's
            // total will disagree with the rows.
            if (searchText != "")
                total = await _context.LocationDashbordSP.Where(w => w.LocationID == locationID).Where(l => (l.ProcedureName.Contains(searchText) || l.IPAddress.Contains(searchText) || l.DbName.Contains(searchText))).CountAsync();
            var response = new
            {
                total = total,
                rows = dashbordSPs
            };
            return Json(response);
        }

        /// <summary>
        /// Returns the _RenderDashboardSP form partial. With procedureid 0 it prepares an empty
        /// model for the given location; otherwise it loads the existing record into the view model
        /// for editing.
        /// </summary>
        [HttpGet]
        [DisplayName("درج و ویرایش")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Render(int locationid, int procedureid)
        {
            var location = await _context.Locations.FindAsync(locationid);
            if (location == null)
            {
                ViewBag.Alert = "درخواست معتبر نیست";
                return NotFound();
            }

            // The location is only checked for existence here; the new view model carries its id
            // so the form posts it back.
            LocationDashboardSPViewModels ldps = new LocationDashboardSPViewModels(locationid, null);

            if (procedureid != 0)
            {
                // The record is looked up by ProcedureID alone, not by location. Include loads
                // DashboardReportCategory, because its ReportName is read below.
                var model = await _context.LocationDashbordSP.Where(p => p.ProcedureID == procedureid).Include(i => i.DashboardReportCategory).FirstOrDefaultAsync();
                if (model == null)
                    this.ModelState.AddModelError(string.Empty, ProcedureNotFound);
                else
                {


                    ldps.ProcedureID = model.ProcedureID;
                    ldps.LocationID = model.LocationID;
                    ldps.ReportName = model.DashboardReportCategory.ReportName;
                    ldps.ReportId = model.ReportId;
                    ldps.ParentReportId = model.ParentReportId;
                    ldps.IPAddress = model.IPAddress;
                    ldps.ProcedureName = model.ProcedureName;
                    ldps.DbName = model.DbName;
                    ldps.DbPassword = model.DbPassword;
                    ldps.DbUserName = model.DbUserName;
                    ldps.StringQuery = model.StringQuery;
                    ldps.locations = model.locations;
                    ldps.CalendarType = model.CalendarType;
                    ldps.ParentReportName = model.DashboardReportCategory.ReportName;
                    ldps.IsRequireParam3 = model.IsRequireParam3;
                    ldps.Param3Title = model.Param3Title;
                    ldps.Param3Value = model.Param3Value;
                    ldps.IsActive = model.IsActive;
                    // The record's own ReportId is passed so its category stays in the list even
                    // though the location already uses it, and it is preselected.
                    ViewBag.SubReport = new SelectList(await GetNotDefinedReport(locationid, model.ReportId), "ReportID", "ReportName", model.ReportId);

                }
            }
            else
            {
                ViewBag.SubReport = new SelectList(await GetNotDefinedReport(locationid, null), "ReportID", "ReportName");
            }

            return PartialView("_RenderDashboardSP", ldps);
        }

      

        /// <summary>
        /// Handles the AJAX form post for both insert and update. A ProcedureID above 0 means
        /// update; otherwise a new record is added after a duplicate check. In every case the form
        /// partial is returned with the posted model, so validation errors and notifications show
        /// in place.
        /// </summary>
        [HttpPost]
        [AjaxOnly]
        [AutoValidateAntiforgeryToken]
        public async Task<IActionResult> CreateOrUpdate(LocationDashboardSPViewModels viewModel)
        {
            // ReportAxis is dropped from model state before validation, so its binding errors
            // never make ModelState.IsValid false.
            ModelState.Remove("ReportAxis");
            // The chosen category must exist. Its ParentReportID is copied into the view model, so
            // the stored parent always comes from the category and never from the client.
            var report = await _context.DashboardReportCategories.FindAsync(viewModel.ReportId);
            if (report == null)
                this.ModelState.AddModelError("", "مجددا وارد نمایید.");
            else
                viewModel.ParentReportId = report.ParentReportID;

            if (ModelState.IsValid)
            {
                if (viewModel.ProcedureID > 0)
                {
                    var procedure = await _context.LocationDashbordSP.FindAsync(viewModel.ProcedureID);
                    if (procedure != null)
                    {
                        procedure.ProcedureID = viewModel.ProcedureID;
                        procedure.LocationID = viewModel.LocationID;
                        procedure.ReportId = viewModel.ReportId;
                        // A missing parent id is stored as 1.
                        procedure.ParentReportId = viewModel?.ParentReportId ?? 1;
                        procedure.IPAddress = viewModel?.IPAddress;
                        procedure.ProcedureName = viewModel?.ProcedureName;
                        procedure.DbName = viewModel?.DbName;
                        procedure.DbPassword = viewModel?.DbPassword;
                        procedure.DbUserName = viewModel?.DbUserName;
                        procedure.StringQuery = viewModel?.StringQuery;
                        procedure.locations = viewModel?.locations;
                        procedure.Param3Value = viewModel?.Param3Value;
                        procedure.Param3Title = viewModel?.Param3Title;
                        procedure.IsRequireParam3 = viewModel?.IsRequireParam3 ?? false;
                        procedure.UpdateBy = User.Identity.GetUserId();
                        // The update stamp uses local server time from DateTime.Now.
                        procedure.UpdateDate = DateTime.Now;
                        procedure.CalendarType = viewModel?.CalendarType ?? ReportCalendarTypesParameter.Persian;
                        procedure.IsActive = viewModel.IsActive;
                        // Update marks every property of the tracked entity as modified, so the
                        // save writes all columns.
                        _context.LocationDashbordSP.Update(procedure);
                        try
                        {
                            await _context.SaveChangesAsync();
                            TempData["notification"] = "ویرایش اطلاعات با موفقیت انجام شد.";
                        }
                        catch (DbUpdateConcurrencyException ex)
                        {
                            string id = ex.Message;
                            var exceptionData = ex.Data;

                            // Single() assumes the failed save concerns exactly this one entry.
                            // Reloading its database values tells the two cases apart: null means
                            // the row was deleted meanwhile, otherwise it was changed by someone
                            // else.
                            var entry = ex.Entries.Single();
                            var databaseValues = await entry.GetDatabaseValuesAsync();
                            if (databaseValues == null)
                            {
                                string DeleteMessage = "ذخیره سازی انجام نشد . داده ها توسط کاربر دیگری حذف شده است.";
                                ModelState.AddModelError(string.Empty, DeleteMessage);
                                TempData["notification"] = DeleteMessage;
                            }
                            else
                            {
                                string updateMessage = "ذخیره سازی انجام نشد. داده ها توسط کاربر دیگری در حال ویرایش است.";
                                ModelState.AddModelError(string.Empty, updateMessage);
                                // Removing the RowVersion entry makes the re-rendered form take
                                // RowVersion from the model rather than from the posted value.
                                ModelState.Remove("RowVersion");
                            }
                        }
                    }
                    else
                    {
                        this.ModelState.AddModelError(string.Empty, ProcedureNotFound);
                        TempData["notification"] = "خطا هنگام بروز رسانی";
                    }

                }
                else
                {
                    // A procedure counts as a duplicate when the same name, IP address and
                    // database name already exist, across all locations.
                    var isExist = await IsExistsProcedure(viewModel.ProcedureName, viewModel.IPAddress, viewModel.DbName);
                    if (isExist)
                    {
                        this.ModelState.AddModelError(string.Empty, "پروسیجر تکراری است");
                    }
                    else
                    {
                        try
                        {
                            // New records always start active whatever the form sent. CalendarType
                            // defaults to Persian and ParentReportId to 1 when missing.
                            var model = new LocationDashbordSP
                            {
                                ProcedureID = viewModel.ProcedureID,
                                LocationID = viewModel.LocationID,
                                ReportId = viewModel.ReportId,
                                ParentReportId = viewModel?.ParentReportId ?? 1,
                                IPAddress = viewModel?.IPAddress,
                                ProcedureName = viewModel?.ProcedureName,
                                DbName = viewModel?.DbName,
                                DbPassword = viewModel?.DbPassword,
                                DbUserName = viewModel?.DbUserName,
                                StringQuery = viewModel?.StringQuery,
                                locations = viewModel?.locations,
                                IsRequireParam3 = viewModel?.IsRequireParam3 ?? false,
                                Param3Title = viewModel?.Param3Title,
                                Param3Value = viewModel?.Param3Value,
                                InsertBy = User.Identity.GetUserId(),
                                CalendarType = viewModel?.CalendarType ?? ReportCalendarTypesParameter.Persian,
                                IsActive = true
                            };
                            await _context.LocationDashbordSP.AddAsync(model);
                            await _context.SaveChangesAsync();
                            TempData["notification"] = "درج اطلاعات با موفقیت انجام شد.";
                        }
                        catch (Exception)
                        {
                            // Any insert failure is reported only through this notification; the
                            // exception itself is not kept.
                            TempData["notification"] = "خطا هنگام افزودن دستور جدید";
                        }

                    }
                }
            }
            // The list is rebuilt without a selected report, so after a successful insert the
            // category just used drops out. When viewModel is null the location id falls back to
            // 1.
            ViewBag.SubReport = new SelectList(await GetNotDefinedReport(viewModel?.LocationID ?? 1, null), "ReportID", "ReportName");
            return PartialView("_RenderDashboardSP", viewModel);
        }

        /// <summary>
        /// Returns true when any record, at any location, has exactly this procedure name, IP
        /// address and database name. It is the check CreateOrUpdate uses before inserting.
        /// </summary>
        public async Task<bool> IsExistsProcedure(string procedureName, string ipAddress, string dbName)
        {
            var model = await _context.LocationDashbordSP.AnyAsync(w => w.ProcedureName == procedureName && w.IPAddress == ipAddress && w.DbName == dbName);
            return model;
        }

        /// <summary>
        /// Shows the _DeleteConfirmation partial for one record. The view gets the record as its
        /// model and the location entity in ViewBag.LocationName.
        /// </summary>
        [HttpGet]
        [DisplayName("حذف")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Delete(int procedureid, int locationid)
        {
            if (procedureid == 0)
                this.ModelState.AddModelError(string.Empty, ProcedureNotFound);
            else
            {
                var procedure = await _context.LocationDashbordSP.FindAsync(procedureid);
                if (procedure == null)
                    this.ModelState.AddModelError(string.Empty, ProcedureNotFound);
                else
                {
                    // FirstAsync throws when no location has this id, unlike the FindAsync lookups
                    // used elsewhere.
                    ViewBag.LocationName = await _context.Locations.Where(w => w.Id == locationid).FirstAsync();
                    return PartialView("_DeleteConfirmation", procedure);
                }
            }
            // Reached when the id is 0 or unknown; the partial renders with no model and only the
            // model-state error.
            return PartialView("_DeleteConfirmation");
        }

        /// <summary>
        /// The ActionName makes a POST to Delete land here. Only ProcedureID is read from the bound
        /// model; the record is reloaded from the database and then removed.
        /// </summary>
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> DeleteConfirmed(LocationDashboardSPViewModels model)
        {
            if (model.ProcedureID == 0)
                this.ModelState.AddModelError(string.Empty, ProcedureNotFound);
            else
            {
                var procedure = await _context.LocationDashbordSP.FindAsync(model.ProcedureID);
                if (procedure == null)
                    this.ModelState.AddModelError(string.Empty, ProcedureNotFound);
                else
                {
                    _context.LocationDashbordSP.Remove(procedure);
                    await _context.SaveChangesAsync();
                    TempData["notification"] = DeleteSuccess;
                    return PartialView("_DeleteConfirmation", procedure);
                }
            }
            return PartialView("_DeleteConfirmation");
        }

       
        /// <summary>
        /// Returns the report categories the location may still be assigned, for the SubReport
        /// drop-down. It reads the location's existing records through the repository and gathers
        /// their ReportIds.
        /// </summary>
        private async Task<List<DashboardReportCategory>> GetNotDefinedReport(int locationid, int? reportid)
        {
            var listexistReport = await _locationsRepository.GetStoredProceduresByLocationIDAsync(locationid,null);
            var existReportID = listexistReport.Select(s => s.ReportId);
            // A category qualifies if it is the given reportid, or if it has a parent and no
            // record of this location uses it yet. For example, with used ids {5, 7} and reportid
            // 7, the list holds 7 plus every child category other than 5 and 7. Top-level
            // categories, whose ParentReportID is null, are left out.
            var notDefinedReport = await _context.DashboardReportCategories.Where(w => w.ReportID == reportid || ((!existReportID.Contains(w.ReportID))&& w.ParentReportID!=null )).ToListAsync();


            return notDefinedReport.ToList();
        }






        /// <summary>
        /// Returns the child categories of report category id as a JSON string built from a
        /// SelectList. System.Text.Json writes it as an array of SelectListItem objects, with Text
        /// set to the name and Value to the id. An id of 0 gives null.
        /// </summary>
        public async Task<string> GetSubReports(int id)
        {
            if (id == 0)
                return null;
            var model = await _context.DashboardReportCategories.Where(p => p.ParentReportID == id).Select(s => new ReportFullName() {  ReportID=s.ReportID, ReportName = s.ReportName }).ToListAsync();
            SelectList subReports = new SelectList(model, "ReportID", "ReportName");
            ViewBag.SubReport = subReports;
            var subReportJson = JsonSerializer.Serialize(subReports);

            return subReportJson;
        }

        #region Utives

        /// <summary>
        /// Minimal projection (id and name) that GetSubReports feeds to its SelectList.
        /// </summary>
        private class ReportFullName
        {
            public int ReportID { get; set; }
            public string ReportName { get; set; }
        }

        /// <summary>
        /// Fill All SP base on ProcedureDisplayName, ProcedureName, DbName, Page 
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="limit"></param>
        /// <param name="orderBy"></param>
        /// <param name="searchText"></param>
        /// <param name="locationid"></param>
        /// <returns></returns>
        private async Task<List<LocationDashboardSPViewModels>> GetPaginateLocationDashboardSPAsync(int offset, int limit, string orderBy, string searchText, int locationid)
        {
            // Both filters run in the database: the location match and a search match on procedure
            // name, IP address or database name. GetSP passes "" when there is no search text.
            IQueryable<LocationDashbordSP> query = _context.LocationDashbordSP.Where(l => l.LocationID == locationid).Where(l => (l.ProcedureName.Contains(searchText) || l.IPAddress.Contains(searchText) || l.DbName.Contains(searchText))).Include(i => i.locations);
            // Only a " desc" suffix selects descending order. Any key other than the two
            // ProcedureName forms sorts by DbName. ProcedureID breaks ties so that pages do not
            // overlap or skip rows between requests.
            var descending = orderBy != null && orderBy.EndsWith(" desc");
            if (orderBy == "ProcedureName" || orderBy == "ProcedureName desc")
                query = descending ? query.OrderByDescending(l => l.ProcedureName).ThenBy(l => l.ProcedureID) : query.OrderBy(l => l.ProcedureName).ThenBy(l => l.ProcedureID);
            else
                query = descending ? query.OrderByDescending(l => l.DbName).ThenBy(l => l.ProcedureID) : query.OrderBy(l => l.DbName).ThenBy(l => l.ProcedureID);
            // Skip and Take page after sorting: offset 20 with limit 10 gives rows 21 to 30. The
            // projection reads the category name through the navigation property, and AsNoTracking
            // keeps these read-only rows out of the change tracker.
            var model = await query.Skip(offset).Take(limit).Select(s => new LocationDashboardSPViewModels
            {
                ProcedureID = s.ProcedureID,
                LocationID = s.LocationID,
                ReportName = s.DashboardReportCategory.ReportName,
                ReportId = s.ReportId,
                ParentReportName = s.DashboardReportCategory.ReportName,
                IPAddress = s.IPAddress,
                ProcedureName = s.ProcedureName,
                DbName = s.DbName,
                DbPassword = s.DbPassword,
                DbUserName = s.DbUserName,
                StringQuery = s.StringQuery,
                locations=s.locations
            }).AsNoTracking().ToListAsync();

            return model;
        }


        /// <summary>
        /// Fill SP by ProcedureID
        /// </summary>
        /// <param name="procedureId"></param>
        /// <returns></returns>
        private async Task<List<LocationDashboardSPViewModels>> GetAllDashboardSPByID(int procedureId)
        {
            var model = await _context.LocationDashbordSP.Where(l => l.ProcedureID == procedureId).Select(s => new LocationDashboardSPViewModels
            {
                ProcedureID = s.ProcedureID,
                LocationID = s.LocationID,
                ReportName = s.DashboardReportCategory.ReportName,
                ReportId = s.ReportId,
                IPAddress = s.IPAddress,
                ProcedureName = s.ProcedureName,
                DbName = s.DbName,
                DbPassword = s.DbPassword,
                DbUserName = s.DbUserName,
                StringQuery = s.StringQuery,
                locations=s.locations
            }).ToListAsync();

            return null;
        }
        #endregion


    }
}
