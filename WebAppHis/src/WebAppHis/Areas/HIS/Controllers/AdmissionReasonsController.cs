/*
 * Serves a location-scoped screen for managing admission reasons. Index checks that the user can
 * reach the location and prepares table settings for a shared view. That table loads its rows from
 * GetData as paged, searchable JSON. Render returns the insert or edit form, which posts to
 * CreateOrUpdate. Every action works through the one PortalDbContext also handed to the base
 * controller, and the location id travels with each request; a zero location id gives NotFound.
 */
using Common.Attributes;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using System.ComponentModel;
using Data;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Common.Utilities;
using ViewModels.HIS;
using Service.Contracts;
using Microsoft.Extensions.Primitives;
using ViewModels.ReportRequiermentsViewModels;
using WebAppHis.Areas.VELTEVEX.Controllers;

namespace WebAppHis.Areas.HIS.Controllers
{
    [Area("HIS")]
    [DisplayName("مدیریت بیماران|علت مراجعه")]
    public class AdmissionReasonsController : BaseVELTEVEXController
    {
        private readonly PortalDbContext _Context;

        public AdmissionReasonsController(PortalDbContext context, IApplicationUserManager usermanager)
            : base(usermanager, context)
        {
            _Context = context;

        }





        [Authorize(Policy = "DynamicPermission")]
        [DisplayName("مشاهده")]
        [HttpGet]
        public async Task<IActionResult> Index(int locationid)
        {


            if (locationid == 0) return NotFound();

            // The returned list serves both as the access check and, further down, as the source
            // of the location's display name.
            var location = await GetHasAccessChildLocations(locationid);

            if (location == null || !location.Any())
            {
                return RedirectToAction("Index", "WorkTable", new { UserPanel = "دسترسی شما خوانده نشده است. لطفا با مدیر شبکه تماس بگیرید" });
            }

            // The route values tell the shared table view which area and controller to call back
            // for its data.
            var areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            var actionName = ControllerContext.RouteData.Values["action"]?.ToString();
            var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();

            // First throws if the accessible list does not contain the requested location itself,
            // even when it holds other child locations.
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, typeof(AdmissionReason).GetClassDescription(), locationid, "", location.First(f => f.Id == locationid).LocationName,
                 "_Table", "");

            return View("IndexPublic1");
        }

        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort, int locationid)
        {

            // This count covers every reason of the location and is replaced further down only
            // when a search term narrows the rows.
            var total = await _Context.AdmissionReasons.Where(w => w.LocationID == locationid).CountAsync();

            if (string.IsNullOrWhiteSpace(search)) search = "";
            else search = search.CleanString();

            // A limit of zero means return everything; with 40 rows the query takes all 40.
            if (limit == 0) limit = total;

            var model = await _Context.AdmissionReasons
                .Where(w => w.LocationID == locationid && (search == "" || w.ReasonName.Contains(search)))
                .OrderBy(o => o.ReasonName)
                .Skip(offset).Take(limit)
                .Select(s => new AdmissionReasonViewmodel()
                {
                    Id = s.Id,
                    IsActive = s.IsActive,
                    ReasonName = s.ReasonName,
                    LocationID = s.LocationID ?? 1
                }).ToListAsync();
            if (search != "") total = await _Context.AdmissionReasons.Where(w => w.LocationID == locationid && w.ReasonName.Contains(search)).CountAsync();

            foreach (var item in model)
            {
                // Row numbers continue from the page offset, so offset 20 numbers the page 21, 22
                // and onward.
                item.Row = ++offset;
            }
            return Json(new { total, rows = model });
        }

        [HttpGet]
        [DisplayName("درج و ویرایش")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Render(int locationid, int id)
        {
            if (locationid == 0) return NotFound();

            // The empty model carries the location for an insert; it is replaced only when the id
            // matches a stored row, so an unknown id yields a blank insert form.
            AdmissionReasonViewmodel vm = new(locationid);

            if (id > 0)
            {
                var model = await _Context.AdmissionReasons.FindAsync(id);

                if (model != null)
                    vm = new AdmissionReasonViewmodel
                    {
                        LocationID = model.LocationID.GetValueOrDefault(1),
                        IsActive = model.IsActive,
                        ReasonName = model.ReasonName,
                        Id = model.Id
                    };
            }

            return View("_RenderReason", vm);
        }

        [HttpPost]
        [AjaxOnly]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateOrUpdate(AdmissionReasonViewmodel viewmodel)
        {
            if (viewmodel.LocationID == 0) return NotFound();

            if (ModelState.IsValid)
            {

                if (viewmodel.Id > 0)
                {
                    var model = await _Context.AdmissionReasons.FindAsync(viewmodel.Id);
                    if (model == null) return NotFound();

                    // The duplicate check runs only when the name has changed, so saving an
                    // unchanged name never reports it as a repeat; the check uses the location
                    // sent in the form.
                    if (model.ReasonName != viewmodel.ReasonName && AdmissionReasonExists(viewmodel.ReasonName, viewmodel.LocationID))
                    {
                        ModelState.AddModelError("", "نام تکراری است");
                    }
                    else
                    {
                        model.ReasonName = viewmodel.ReasonName;
                        model.IsActive = viewmodel.IsActive;


                        await _Context.UpdateAsync(model);
                        TempData["notification"] = EditSuccess;
                    }

                }
                else
                {
                    // A new reason takes only its name and location from the form.
                    var reason = new AdmissionReason()
                    {
                        ReasonName = viewmodel.ReasonName,
                        LocationID = viewmodel.LocationID
                    };

                    await _Context.AdmissionReasons.AddAsync(reason);
                    await _Context.SaveChangesAsync();
                    TempData["notification"] = InsertSuccess;
                }
            }

            // The form view is returned in every case, carrying either the model errors or the
            // notification set above.
            return View("_RenderReason", viewmodel);
        }

        /// <summary>
        /// Looks for an exact name match within one location and runs as a blocking query.
        /// </summary>
        private bool AdmissionReasonExists(string reasonName, int locationid)
        {
            return this._Context.AdmissionReasons.Any(e => e.ReasonName == reasonName && e.LocationID == locationid);
        }







    }
}
