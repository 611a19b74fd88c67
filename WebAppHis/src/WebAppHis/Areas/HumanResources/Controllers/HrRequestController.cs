/*
 * Lets the signed-in user list, create, edit and delete their own human-resources service
 * requests. Each query filters rows by the current user's id, so a user only reads or changes
 * requests they own. Index records the page visit and renders a shared table view, and GetData
 * returns pages of rows for it as JSON. Render gives the form partial for a new or existing
 * request, and CreateOrUpdate saves it. Delete shows a confirmation, and DeleteConfirmed removes
 * the row, but only while the request is still in the Requested status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common.Attributes;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

using Common.Utilities;
using Data;
using Entities.Hr;
using Service.Contracts;
using Microsoft.EntityFrameworkCore;

using ViewModels.HumanResourceViewmodels;
using Service.CustomServices;

namespace WebAppHis.Areas.HumanResources.Controllers
{
    [Area("HumanResources")]
    [System.ComponentModel.DisplayName("مدیریت منابع انسانی|درخواست خدمات منابع انسانی")]
    public class HrRequestController : BaseHumanResourceController
    {

        /// <summary>
        /// The same context is also handed to the base controller.
        /// </summary>
        private readonly PortalDbContext _context;

        private readonly IWorkTableRepository _workTable;

        public HrRequestController(IApplicationUserManager userManager, PortalDbContext context, IWorkTableRepository workTable) :
            base(userManager, context)
        {
            _workTable = workTable;
            _workTable.CheckArgumentIsNull(nameof(_workTable));
            _context = context;
        }


        [System.ComponentModel.DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        [HttpGet]
        public async Task<IActionResult> Index()
        {
            // The null-conditional guards against a missing route key, giving null instead of
            // throwing.
            string areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            string actionName = ControllerContext.RouteData.Values["action"]?.ToString();
            string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
            // Records a page-history entry for the current user; the returned flag is not used
            // afterwards.
            bool work = await _workTable.CreateUserPageHistory(typeof(HrRequest).GetClassDescription(), areaName, controllerName, actionName);
            // Settings for the shared IndexPublic1 view, passed through ViewBag with the area,
            // controller and entity description taken from the route and type.
            ViewBag.TableFieldsViewModel = new ViewModels.ReportRequiermentsViewModels.TableFieldsViewModel(areaName, controllerName, typeof(HrRequest).GetClassDescription(), 0, "", "", "_Table", "");

            return View("IndexPublic1");
        }


        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort)
        {
            // Null or blank input becomes an empty string, so the filter below can test against ""
            // to mean no search.
            search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();

            // With no search, the w.Id > 0 branch lets every row the user owns through; otherwise
            // Title or PayRollFullName must contain the text.
            var query = _context.HrRequest.Include(i => i.User).Where(w => w.UserId == User.Identity.GetUserId())
                .Where(w => search != "" ? (w.Title.Contains(search) || w.PayRollFullName.Contains(search)) : w.Id > 0);

            // Counted before paging, so total reports all matching rows, not just the returned
            // page.
            int total = await query.CountAsync();

            // A limit of 0 means return everything; for example, with 37 matches, Take gets 37.
            if (limit == 0) limit = total;

            // Enum values are given display names, and dates become Shamsi strings in the
            // "yyyy/MM/dd HH:mm" format.
            var qry = query.Select(s => new HrRequestViewmodel()
            {
                UserId = s.UserId,
                Id = s.Id,
                Title = s.Title,
                PayrRollFullName = s.PayRollFullName,
                PayrRollNationalCode = s.PayRollNationalCode,
                HrRequestStatusTypeName = s.HrRequestStatusType.GetEnumDisplayName(),
                HrRequestStatusType = (int)s.HrRequestStatusType,
                HrRequestType = s.HrRequestType,
                HrRequestTypeName = s.HrRequestType.GetEnumDisplayName(),
                Description = s.Description,
                PersianInsertDate = s.InsertDate.ConvertMiladiToShamsi("yyyy/MM/dd HH:mm"),
                Amount = s.Amount,
                Installments = s.Installments,
                PrintBy = s.PrintBy,
                PrintDate = s.PrintDate.ConvertMiladiToShamsi("yyyy/MM/dd HH:mm"),
                ViewedBy = s.ViewedBy,
                ViewedDate = s.ViewedDate.ConvertMiladiToShamsi("yyyy/MM/dd HH:mm"),
                PersonFullName = s.User.FirstName + " " + s.User.LastName + " " + s.User.Code,
                IsActive = s.IsActive
            }
           );


            if (search != "")
                total = qry.Count();
            var rows = qry.Skip(offset).Take(limit).ToList();
            // Row numbers continue from the offset: with offset 20, the rows are numbered 21, 22
            // and so on.
            foreach (var row in rows)
                row.Row = ++offset;

            return Json(new { total, rows });
        }




        /// <summary>
        /// An id of 0 means a new request; requestType is cast straight to HrRequestType, with no
        /// range check, to preset the form.
        /// </summary>
        public async Task<IActionResult> Render(int id, int requestType)
        {
            if (id == 0)
            {
                return PartialView(new HrRequestCeViewmodel((HrRequestType)requestType));
            }
            // Loads the request only when it belongs to the current user; here PersonFullName ends
            // with the national code rather than the user code used in GetData.
            var model = await _context.HrRequest.Include(i => i.User).Where(w => w.Id == id && w.UserId == User.Identity.GetUserId()).Select(s => new HrRequestCeViewmodel
            {
                UserId = s.UserId,
                Id = s.Id,
                PayrRollFullName = s.PayRollFullName,
                Amount = s.Amount,
                PayrRollNationalCode = s.PayRollNationalCode,
                Description = s.Description,
                ViewedBy = s.ViewedBy,
                HrRequestType = s.HrRequestType,
                PersonFullName = s.User.FirstName + " " + s.User.LastName + " " + s.User.NationalCode,
                ViewedDate = s.ViewedDate.ConvertMiladiToShamsi("yyyy/MM/dd HH:mm"),
                HrRequestStatusType = s.HrRequestStatusType,
                LocationId = s.LocationId,
                Title = s.Title,
                Installments = s.Installments,
                IsActive = s.IsActive,
                PrintDate = s.PrintDate.ConvertMiladiToShamsi("yyyy/MM/dd HH:mm"),
                PrintBy = s.PrintBy,
                PersianInsertDate = s.InsertDate.ConvertMiladiToShamsi("yyyy/MM/dd HH:mm"),
                PersianUpdateDate = s.UpdateDate.ConvertMiladiToShamsi("yyyy/MM/dd HH:mm")
            }).FirstOrDefaultAsync();
            if (model != null)
            {


                return PartialView(model);
            }
            else
            {
                // A missing or foreign id produces an empty form with an error, not a not-found
                // result.
                ModelState.AddModelError("", "این درخواست معتبر نیست");
                return PartialView(new HrRequestCeViewmodel());
            }
        }

        [HttpPost]
        [AjaxOnly]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateOrUpdate(HrRequestCeViewmodel vm)
        {
            // On failed validation, control falls through to the final return, and the form is
            // re-rendered with the posted values and errors.
            if (ModelState.IsValid)
            {
                if (vm.Id == 0)
                {

                    // UserId, LocationId and status are set on the server, so a new request always
                    // starts as Requested, whatever the form sent.
                    var newEntity = new HrRequest()
                    {
                        UserId = User.Identity.GetUserId(),
                        Amount = vm.Amount,
                        Description = vm.Description,
                        Title = vm.Title,
                        PayRollFullName = vm.PayrRollFullName,
                        HrRequestStatusType = HrRequestStatusType.Requested,
                        PayRollNationalCode = vm.PayrRollNationalCode,
                        Installments = vm.Installments,
                        LocationId = GetParentLocationIdFromSession(),
                        HrRequestType = vm.HrRequestType
                    };

                    await _context.AddAsync(newEntity);
                    await _context.SaveChangesAsync();
                    // The posted view model is returned as it stands, so its Id is still 0 after
                    // the insert.
                    return PartialView("Render", vm);
                }
                else
                {
                    // Before comparing, a null user id is replaced by an empty string, and the
                    // match is by both id and owner.
                    var model = await _context.HrRequest.Where(w => w.Id == vm.Id && w.UserId == (User.Identity.GetUserId() ?? "")).FirstOrDefaultAsync();
                    if (model == null)
                    {
                        ModelState.AddModelError("", "این درخواست معتبر نیست!");
                        return PartialView("Render", vm);
                    }
                    // Requests that have moved past Requested are read-only for their owner.
                    if (model.HrRequestStatusType != HrRequestStatusType.Requested)
                    {
                        ModelState.AddModelError("", "فقط در وضعیت درخواست شده قابلیت ویرایش وجود دارد!");
                        return PartialView("Render", vm);
                    }
                    // Only the form fields are copied; status, owner, location and the audit
                    // fields keep their stored values.
                    model.Title = vm.Title;
                    model.Description = vm.Description;
                    model.Amount = vm.Amount;
                    model.PayRollFullName = vm.PayrRollFullName;
                    model.PayRollNationalCode = vm.PayrRollNationalCode;
                    model.HrRequestType = vm.HrRequestType;
                    model.Installments = vm.Installments;
                    await _context.UpdateAsync(model);
                }
            }

            return PartialView("Render", vm);
        }




        /// <summary>
        /// The GET step of deletion: it shows the confirmation with the model only when the request
        /// exists, is owned by the user and is still Requested; otherwise it shows the same partial
        /// with only the errors.
        /// </summary>
        public async Task<IActionResult> Delete(int id)
        {
            if (id == 0)
                ModelState.AddModelError(string.Empty, "درخواست معتبر نیست");
            else
            {
                var model = await _context.HrRequest.Where(w => w.UserId == User.Identity.GetUserId()).Select(s => new HrRequestViewmodel
                {
                    UserId = s.UserId,
                    Id = s.Id,
                    PersonFullName = s.User.FirstName + " " + s.User.LastName,
                    HrRequestStatusType = (int)s.HrRequestStatusType
                }).FirstOrDefaultAsync(f => f.Id == id);
                if (model == null)
                    ModelState.AddModelError(string.Empty, "این درخواست قبلا حذف شده است");
                else if (model.HrRequestStatusType != (int)HrRequestStatusType.Requested)
                    ModelState.AddModelError("", "فقط در وضعیت درخواست شده قابلیت ویرایش وجود دارد ");
                else
                    return PartialView("_DeleteConfirmation", model);
            }
            return PartialView("_DeleteConfirmation");
        }



        /// <summary>
        /// Repeats the ownership and status checks on the posted id rather than relying on the GET
        /// step, since the status may have changed between the two requests.
        /// </summary>
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> DeleteConfirmed(HrRequestViewmodel vm)
        {
            var model = await _context.HrRequest.Where(w => w.UserId == User.Identity.GetUserId()).Select(s => new HrRequestViewmodel
            {
                UserId = s.UserId,
                Id = s.Id,
                PersonFullName = s.User.FirstName + " " + s.User.LastName,
                HrRequestStatusType = (int)s.HrRequestStatusType
            }).FirstOrDefaultAsync(f => f.Id == vm.Id);
            if (model == null)
                ModelState.AddModelError(string.Empty, "این درخواست قبلا حذف شده است");
            else if (model.HrRequestStatusType != (int)HrRequestStatusType.Requested)
                ModelState.AddModelError("", "فقط در وضعیت درخواست شده قابلیت ویرایش وجود دارد ");
            else
            {
                // The projected view model is not tracked, so the entity is loaded again to be
                // passed to Remove.
                var entity = await _context.HrRequest.FirstOrDefaultAsync(f => f.Id == model.Id);
                if (entity != null)
                    _context.Remove(entity);
                // Runs even when no entity was found, in which case there is nothing pending to
                // save.
                await _context.SaveChangesAsync();
            }
            // The confirmation partial is returned without a model in every case; success and
            // failure differ only in the errors in ModelState.
            return PartialView("_DeleteConfirmation");
        }

    }
}
