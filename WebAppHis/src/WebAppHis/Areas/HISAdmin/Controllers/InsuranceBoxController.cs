/*
 * Serves an admin screen that lists, searches, pages and edits insurance box records held in
 * PortalDbContext. Index builds the table description for the shared list view, and that view's
 * table then calls GetData for JSON pages of InsuranceBoxViewmodel rows. Render returns the edit
 * form partial, blank for id 0 or filled from the stored record. CreateOrUpdate takes that form
 * back, inserting when Id is 0 and otherwise updating the found entity. Both view models copy
 * entity fields by hand, so a new column has to be added to each mapping.
 */
#region

using Common.Utilities;
using Data;
using Entities.BaseEntities;
using Entities.HIS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Service.Contracts;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.ReportRequiermentsViewModels;
using WebAppHis.Controllers;

#endregion

namespace WebAppHis.Areas.HISAdmin.Controllers
{
    [Area("HISAdmin")]
    [DisplayName("تنظیمات HIS|تعریف صندوقهای بیمه")]
    [Description("اطلاعات پایه")]
    public class InsuranceBoxController : BaseController
    {
        private readonly Microsoft.Extensions.Logging.ILogger<InsuranceBoxController> _logger;
        private readonly PortalDbContext _context;
        private readonly IApplicationUserManager _userManager;

        public InsuranceBoxController(IApplicationUserManager userManager, PortalDbContext context, Microsoft.Extensions.Logging.ILogger<InsuranceBoxController> logger)
            : base(userManager, context)
        {
            _context = context;
            _context.CheckArgumentIsNull(nameof(_context));
            _logger = logger;
            _logger.CheckArgumentIsNull(nameof(_logger));
            _userManager = userManager;
            _userManager.CheckArgumentIsNull(nameof(_userManager));
        }

        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Index()
        {
            // A parent location id of 0 from the session is treated as no signed-in context, so
            // the user is sent to sign in before any table model is built.
            var plid = GetParentLocationIdFromSession();
            if (plid == 0)
                return RedirectToAction("SignIn", "User", new { area = "Admin" });
            var areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            var actionName = ControllerContext.RouteData.Values["action"]?.ToString();
            var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
            // The table model is built from the current route's area and controller names, the
            // entity's class description and the location id, so the shared view can be reused by
            // other controllers.
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, typeof(InsuranceBox).GetClassDescription(), plid, "", "", "_Table", "");
            return View("IndexPublic1");
        }

        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort)
        {
            // Null or blank search is normalised to an empty string, which the filter lambdas
            // below test for; any other text is passed through CleanString first.
            search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();
            // With no search text, the Id > 0 branch matches every row with a positive key. The
            // count is taken before paging so the grid receives the full total, not the page size.
            var totalcount = await _context.InsuranceBox.Where(w => search != "" ? (w.Name.Contains(search)) : w.Id > 0).CountAsync();
            // A limit of 0 means no page size: with 57 matches and offset 0, Take(57) returns
            // every row.
            if (limit == 0) limit = totalcount;
            var list = await _context.InsuranceBox.Where(w => search != "" ? (w.Name.Contains(search)) : w.Id > 0)
                .Select(s => new InsuranceBoxViewmodel()
                {
                    Id = s.Id,
                    IsActive = s.IsActive,
                    Name = s.Name,
                    Code = s.Code,
                    Description = s.Description
                }).Skip(offset).Take(limit).ToListAsync();
            if (search != "") totalcount = await _context.InsuranceBox.Where(w => w.Name.Contains(search)).CountAsync();
            // Row numbers continue from the offset, so they are absolute positions: offset 20
            // numbers the page 21, 22 and so on.
            foreach (var item in list)
                item.Row = ++offset;
            return Json(new { total = totalcount, rows = list });

        }
        [HttpGet]
        [DisplayName("افزودن / ویرایش")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Render(int id)
        {
            // Id 0 means a new record, so an empty form model is returned without a database
            // query.
            if (id == 0)
            {
                return PartialView("_Render", new InsuranceBoxCreateOrEdit());

            }
            var model = await _context.InsuranceBox.FirstOrDefaultAsync(w => w.Id == id);
            if (model != null)
            {
                var vm = new InsuranceBoxCreateOrEdit()
                {
                    Id = model.Id,
                    IsActive = model.IsActive,
                    Name = model.Name,
                    Description = model.Description,
                    Code = model.Code
                };
                return PartialView("_Render", vm);
            }
            // An id with no matching record adds a model-level error and renders the partial with
            // no model.
            ModelState.AddModelError("", "داده ها معتبر نیستند");
            return PartialView("_Render");
        }


        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateOrUpdate(InsuranceBoxCreateOrEdit vm)

        {
            // When validation fails, saving is skipped and the form is re-rendered below with the
            // submitted values and their errors.
            if (ModelState.IsValid)
            {
                var plid = GetParentLocationIdFromSession();
                try
                {
                    if (vm.Id == 0)
                    {
                        var newEntity = new InsuranceBox
                        {
                            Name = vm.Name,
              Description = vm.Description,
              Code = vm.Code,
                        };
                        await _context.AddAsync(newEntity);
                        await _context.SaveChangesAsync();
                    }
                    else
                    {
                        var model = await _context.InsuranceBox.FindAsync(vm.Id);
                        // If the record was removed between rendering and posting, the action
                        // returns 404 instead of updating.
                        if (model == null) return NotFound();
                        model.IsActive = vm.IsActive;
                        model.Name = vm.Name;
                      model.Description = vm.Description;
                      model.Code = vm.Code;
                        await _context.UpdateAsync(model);
                    }

                }
                catch (Exception e)
                {
                    var actionName = ControllerContext.RouteData.Values["action"]?.ToString();
                    var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
                    // The failure is logged with the controller and action names, then rethrown so
                    // the original exception still reaches the caller.
                    _logger.LogError(e.Message, " ذخیره سازی انجام نشد" + controllerName + " : " + actionName);
                    throw;
                }
            }
            return PartialView("_Render", vm);
        }
    }

    /// <summary>
    /// Form model bound from the posted edit form; an Id of 0 marks a create.
    /// </summary>
    public class InsuranceBoxCreateOrEdit
    { public int Id { get; set; }
  [DisplayName("نام")]
  public string Name { get; set; }
  [DisplayName("کد")]
  [JsonPropertyName("Code")]
  public int Code { get; set; }
  [DisplayName("توضیحات")]
  public string Description { get; set; }
  [DisplayName("وضعیت")]
  public bool IsActive { get; set; }
    }

    /// <summary>
    /// Row shape returned by GetData. JsonPropertyName fixes the JSON keys the table columns read,
    /// and Row is serialised under a non-ASCII key. Row is filled after the query, not from the
    /// entity.
    /// </summary>
    public class InsuranceBoxViewmodel
    {
        [JsonPropertyName("Id")] public int Id { get; set; }
        [JsonPropertyName("ردیف")] public int Row { get; set; }
      [DisplayName("نام")]
      [JsonPropertyName("Name")]
      public string Name { get; set; }
      [DisplayName("کد")]
      [JsonPropertyName("Code")]
      public int Code { get; set; }
      [DisplayName("توضیحات")]
      [JsonPropertyName("Description")]
      public string Description { get; set; }
      [DisplayName("وضعیت")]
      public bool IsActive { get; set; }
    }
}
