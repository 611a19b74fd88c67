/*
 * Serves the admin pages for bank branch accounts, each tied to a location. Actions read the
 * parent location id from the session and limit queries to it, and a zero id means no usable
 * session. Index renders a shared table page whose grid loads rows from GetData with paging and
 * search. Render returns the add/edit form as a partial view, and CreateOrUpdate takes it back
 * over AJAX, inserting when the id is zero and otherwise updating a branch only if it belongs to
 * the session location.
 */
#region Using Directives

using Common.Attributes;
using Common.Utilities;
using Data;
using Entities.PublicEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Service.Contracts;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ViewModels.VELTEVEX;
using ViewModels.ReportRequiermentsViewModels;

#endregion

namespace WebAppHis.Areas.VELTEVEX.Controllers
{
    [Area("VELTEVEX")]
	[DisplayName("سامانه مدیریت |تعریف حسابهای بانکی")]
    public class BankBranchController : BaseVELTEVEXController
    {
		private readonly PortalDbContext _context;
		private readonly ILogger<BankBranchController> _logger;
        public BankBranchController(IApplicationUserManager usermanager, PortalDbContext Context, ILogger<BankBranchController> logger) : base(usermanager, Context)
		{
			_context = Context;
			_logger = logger;
		}

		#region Index
		[HttpGet]
		[DisplayName("مشاهده")]
		[Authorize(Policy = "DynamicPermission")]
		public IActionResult Index()
		{

			var plId = GetParentLocationIdFromSession();
			if (plId == 0)
			{
				return RedirectToAction("SignIn", "User", new { area = "Admin" });
			}

			#region ساماندهی موجودیت ها
			//روت های موجود در موجودیت ها
			var areaName = ControllerContext.RouteData.Values["area"]?.ToString();
			var actionName = ControllerContext.RouteData.Values["action"]?.ToString();
			var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();

			// Route values of the current request, the entity's class description and the location
			// id reach the shared table view through ViewBag.
			ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, EnumExtensions.GetClassDescription(typeof(BankBranch)), plId, "", "", "_Table", "");
			#endregion

			return View("IndexPublic1");
		}

		//list of  data
		[HttpGet]

		public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort)
		{

			// Null or whitespace search becomes empty, which selects the match-all branch of the
			// filters below.
			search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();
			var plId = GetParentLocationIdFromSession();
			if (plId == 0)
			{
				return Json("");
			}
			// With no search text the Id > 0 condition passes every stored row. The count uses the
			// same filters as the list query, so the reported total matches what paging walks
			// through.
			var totalCount = await _context.BankBranch.Where(w => search != "" ? w.AccountNo.Contains(search) : w.Id > 0).Where(w => w.LocationId == plId).CountAsync();

			// A limit of zero means every row is returned in one page: with 37 matching rows,
			// Take(37) is used.
			if (limit == 0) limit = totalCount;
			var list = await _context.BankBranch.Include(i => i.Banks).Include(i => i.Locations).Where(w => search != "" ? w.AccountNo.Contains(search) : w.Id > 0).Where(w => w.LocationId == plId)
				   .Select(s => new BankBranchViewmodel
				   {
					   AccountNo = s.AccountNo,
					   BankName = s.Banks.BankName,
					   BranchName = s.BranchName,
					   LocationName = s.Locations.LocationName,
					   LocationId = s.LocationId,
					   Id = s.Id
				   }).Skip(offset).Take(limit).ToListAsync();
			// Row numbers continue from the page offset: offset 20 yields rows 21, 22 and so on.
			foreach (var fl in list)
				fl.Row = ++offset;

			// The grid reads the total and rows properties from this object.
			return Json(new { total = totalCount, rows = list });
		}
		#endregion

		#region CreateOrUpdate

		[HttpGet]
		[DisplayName("افزودن / ویرایش")]
		[Authorize(Policy = "DynamicPermission")]
		public async Task<IActionResult> Render(int locationId, int id)
		{
			
			// A zero location returns the form with only a model error and no bank list.
			if (locationId == 0)
			{
				ModelState.AddModelError("", "داده ها معتبر نیستند!");
				return PartialView("_Render");
			}
			BankBranchCEViewmodel vm = new();
			//if have parameter then select and send to edit mode 
			if (id != 0)
			{
				// The lookup is limited to the session location, so an id from another location
				// gives null and falls through to an empty form.
				var plId = GetParentLocationIdFromSession();
				var model = await _context.BankBranch.Include(i => i.Banks).Where(w => w.Id == id && w.LocationId == plId).Select(s => new BankBranchCEViewmodel
				{
					AccountNo = s.AccountNo,
					BranchName = s.BranchName,
					BankId = s.BankId,
					LocationId=s.LocationId,
					IsActive= s.IsActive
				}).FirstOrDefaultAsync();
				if (model != null)
				{
					// The bank list is built with the record's current bank preselected.
					ViewBag.BankId = new SelectList(await _context.Banks.Where(w => w.IsActive).OrderBy(o => o.BankName).ToListAsync(), "Id", "BankName", model.BankId);
					return PartialView("_Render", model);
				}
					

			}
               
            ViewBag.BankId = new SelectList(await _context.Banks.Where(w => w.IsActive).OrderBy(o => o.BankName).ToListAsync(), "Id", "BankName");

            return PartialView("_Render", vm);
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		[AjaxOnly]
		public async Task<IActionResult> CreateOrUpdate(BankBranchCEViewmodel vm)
        {

			if (ModelState.IsValid)
			{
				try
				{
					if (vm.Id == 0)
					{
						// A new record must target the session location, so a posted location that
						// differs from it is refused.
						if (vm.LocationId == 0 || vm.LocationId != GetParentLocationIdFromSession())
						{
							ModelState.AddModelError("", "داده ها معتبر نیستند");
							return PartialView("_Render", vm);
						}
						var newEntity = new BankBranch()
						{
							Description = vm.Description,
							LocationId = vm.LocationId,
							AccountNo = vm.AccountNo,
							BankId = vm.BankId,
							BranchName = vm.BranchName

						};

						await _context.AddAsync(newEntity);
						await _context.SaveChangesAsync();
					}

					else
					{
						var plId = GetParentLocationIdFromSession();
						// Only a branch within the session location can be loaded for editing.
						BankBranch? model = await _context.BankBranch.FirstOrDefaultAsync(w => w.Id == vm.Id && w.LocationId == plId);

						if (model == null)
						{
							ModelState.AddModelError("", "داده ها معتبر نیستند");
							return PartialView("_Render", vm);
						}

						//"""مدل مقابل بروز رسانی میشود"""
						model.IsActive = vm.IsActive;
						model.Description = vm.Description;
						model.BranchName = vm.BranchName;
						model.AccountNo = vm.AccountNo;
						model.BankId = vm.BankId;
						// LocationId is not copied from the view model, so an edit keeps the
						// branch in its location.
						await _context.UpdateAsync(model);


					}
				}
				catch (Exception e)
				{
					var actionName = ControllerContext.RouteData.Values["action"]?.ToString();
					var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
					_logger.LogError(e.Message, " ذخیره سازی انجام نشد" + controllerName + " : " + actionName);
					// The exception is rethrown after logging, so it still reaches the caller.
					throw;
				}

			}

			else
			{
				// The form is shown again for correction, so its bank dropdown is rebuilt.
				ViewBag.BankId = new SelectList(await _context.Banks.Where(w => w.IsActive).OrderBy(o => o.BankName).ToListAsync(), "Id", "BankName");

			}
			// Both a successful save and a rejected form return the same partial with the posted
			// model.
			return PartialView("_Render", vm);
		}
		#endregion

    }
}
