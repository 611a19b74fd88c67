/*
 * Create, read, update and delete for role tasks. Index renders the shared table page, and GetData
 * pages its rows as JSON. Render and CreateOrUpdate drive the modal form, and Delete and
 * DeleteConfirmed the removal. Forms get their role list from IApplicationRoleManager, and all
 * data access goes through PortalDbContext.Set<RoleTaskwork>().
 */
using System.ComponentModel;
using Data;
using Entities.HelpDesk;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using ViewModels.HelpDesk;
using ViewModels.ReportRequiermentsViewModels;

namespace WebAppHis.Areas.HelpDesk.Controllers
{
    /// <summary>
    /// The tasks of each role with their scores (RoleTaskwork): completing a request offers the
    /// tasks of its performer's role (RequestWardsController.ReceptRequestDone).
    /// </summary>
    [DisplayName("مدیریت میزخدمت|وظایف نقشها")]
    [Authorize, Area("HelpDesk")]
    public class RoleTaskworksController : Controller
    {
        private readonly PortalDbContext _context;
        private readonly IApplicationRoleManager _rolemanager;

        public RoleTaskworksController(PortalDbContext context, IApplicationRoleManager rolemanager)
        {
            _context = context;
            _rolemanager = rolemanager;
        }

        [HttpGet, DisplayName("مشاهده"), Authorize(Policy = "DynamicPermission")]
        public IActionResult Index()
        {
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel("HelpDesk", "RoleTaskworks", "وظایف نقشها");
            return View("IndexPublic1");
        }

        [HttpGet]
        public async Task<JsonResult> GetData(string search, int offset, int limit)
        {
            // An empty search keeps the predicate true, so every row matches.
            var query = _context.Set<RoleTaskwork>().Where(w => string.IsNullOrEmpty(search) || w.Title.Contains(search));
            var total = await query.CountAsync();
            // A limit of 0 returns all rows. Rows are ordered by role name, then title; for
            // example, offset 10 with limit 10 returns rows 11 to 20 of that order.
            var rows = await query.OrderBy(o => o.Roles.Name).ThenBy(o => o.Title).Skip(offset).Take(limit > 0 ? limit : total)
                .Select(s => new { s.RoleTaskworkId, s.Title, RoleName = s.Roles.Name, s.Score }).ToListAsync();
            return Json(new { total, rows });
        }

        [HttpGet, DisplayName("درج و ویرایش"), Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Render(int id)
        {
            var model = await _context.Set<RoleTaskwork>().FindAsync(id);
            // An unknown or zero id yields an empty model, so the same form serves both create and
            // edit.
            var vm = model == null ? new RoleTaskworkViewModel() : new RoleTaskworkViewModel
            {
                RoleTaskworkId = model.RoleTaskworkId, Title = model.Title, Description = model.Description, RoleID = model.RoleID, Score = model.Score
            };
            ViewBag.Roles = new SelectList(_rolemanager.GetAllRoles(), "Id", "Name", vm.RoleID);
            return PartialView("_Render", vm);
        }

        [HttpPost, ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateOrUpdate(RoleTaskworkViewModel viewmodel)
        {
            if (ModelState.IsValid)
            {
                // A zero id, or one not found, gives a new entity. It is added only while its key
                // is still 0; a found entity is already tracked, so SaveChangesAsync writes the
                // edits. A posted id that no longer exists is therefore inserted as a new row.
                var model = await _context.Set<RoleTaskwork>().FindAsync(viewmodel.RoleTaskworkId) ?? new RoleTaskwork();
                model.Title = viewmodel.Title;
                model.Description = viewmodel.Description;
                model.RoleID = viewmodel.RoleID;
                model.Score = viewmodel.Score;
                if (model.RoleTaskworkId == 0)
                    _context.Add(model);
                await _context.SaveChangesAsync();
                TempData["notification"] = WebAppHis.Controllers.BaseController.OperationSuccess;
            }
            // The role list is rebuilt so the redisplayed form keeps the posted role selected.
            ViewBag.Roles = new SelectList(_rolemanager.GetAllRoles(), "Id", "Name", viewmodel.RoleID);
            return PartialView("_Render", viewmodel);
        }

        [HttpGet, DisplayName("حذف"), Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Delete(int id)
        {
            var model = await _context.Set<RoleTaskwork>().FindAsync(id);
            // The confirmation still renders, with a null model and the error.
            if (model == null)
                ModelState.AddModelError(string.Empty, "خطا در خواندن داده ها");
            return PartialView("_DeleteConfirmation", model);
        }

        [HttpPost, ActionName("Delete"), ValidateAntiForgeryToken]
        public async Task<IActionResult> DeleteConfirmed(int roleTaskworkId)
        {
            var model = await _context.Set<RoleTaskwork>().FindAsync(roleTaskworkId);
            // When the row is already gone, nothing is removed, and the partial receives null.
            if (model != null)
            {
                _context.Remove(model);
                try
                {
                    await _context.SaveChangesAsync();
                    TempData["notification"] = WebAppHis.Controllers.BaseController.DeleteSuccess;
                }
                catch (DbUpdateException) // a completed request keeps the task it was scored with
                {
                    ModelState.AddModelError(string.Empty, "این وظیفه در تکمیل درخواستها به کار رفته است. امکان حذف آن وجود ندارد.");
                }
            }
            return PartialView("_DeleteConfirmation", model);
        }
    }
}
