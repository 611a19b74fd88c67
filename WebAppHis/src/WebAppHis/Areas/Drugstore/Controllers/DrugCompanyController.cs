/*
 * Serves the drug company screens of the Drugstore area. Index sets up a shared grid page, and
 * GetData feeds that grid JSON pages filtered by name or phone. Render returns the add or edit
 * form partial, and CreateOrUpdate writes the posted form back to the database. The grid and the
 * form each have their own view model, projected straight from the DrugCompany set. Render and
 * CreateOrUpdate are tied together by Id: 0 means a new company, and any other value means an
 * existing row.
 */
using Common;
using Common.Utilities;
using Data;
using Entities.Drugstores;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Routing;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using RestSharp.Serializers;
using Service.Contracts;
using Stimulsoft.Report.Mvc;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Text.Json.Serialization;
using ViewModels;
using ViewModels.ReportRequiermentsViewModels;

namespace WebAppHis.Areas.Drugstore.Controllers
{
    /// <summary>
    /// Index reads the area route value back, and it comes from this attribute.
    /// </summary>
    [Area("Drugstore")]
    [DisplayName("مدیریت داروخانه|تعریف شرکتهای دارویی")]
    [Description("اطلاعات پایه")]

    public class DrugCompanyController : BaseDrugController
    {
        /// <summary>
        /// The same context instance is also handed to the base controller, so both share one unit
        /// of work per request.
        /// </summary>
        private readonly PortalDbContext _context;
        private readonly IApplicationUserManager _userManager;
        private readonly ILogger<DrugCompanyController> _logger;

        /// <summary>
        /// Each dependency is stored first and then passed to CheckArgumentIsNull under its field
        /// name.
        /// </summary>
        public DrugCompanyController(IApplicationUserManager userManager, PortalDbContext context,
            ILogger<DrugCompanyController> logger) : base(userManager,context)
        {
           
            _context = context;
            _context.CheckArgumentIsNull(nameof(_context));
            _logger = logger;
            _logger.CheckArgumentIsNull(nameof(_logger));
            _userManager = userManager;
            _userManager.CheckArgumentIsNull(nameof(_userManager));
        }
        #region Index
        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]

        public async Task<IActionResult> Index()
        {
                // A location id of 0 is taken as no usable session, so the user is sent to the
                // Admin sign-in page before any grid setup.
                int plid = GetParentLocationIdFromSession();
                if (plid == 0) return RedirectToAction("SignIn", "User", new { area = "Admin" });
                // The route values are read with ?., so a missing key yields null rather than an
                // exception.
                string areaName = ControllerContext.RouteData.Values["area"]?.ToString();
                string actionName = ControllerContext.RouteData.Values["action"]?.ToString();
                string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
                // The table title comes from the entity type's class description, not from the
                // controller name.
                string tableName = typeof(DrugCompany).GetClassDescription();
                ViewBag.AreaName = areaName;
                ViewBag.ControllerName = controllerName;
                ViewBag.TableName = tableName;
                // The "_Table" partial name is repeated in TableFieldsViewModel below, so both
                // must change together.
                ViewBag.TableIndex = "_Table";
                ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, typeof(DrugCompany).GetClassDescription(), plid, "", "", "_Table", "");
                // IndexPublic1 is a shared view, so everything it knows about this entity comes
                // from the ViewBag entries set above.
                return View("IndexPublic1");
        }

        [HttpGet]

        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort)
        {
            // Null or blank input collapses to "", which is the sentinel every filter in this
            // method tests for.
            search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();
            // This first count filters by Name only. Without a search term it counts rows with a
            // positive Id.
            int totalcount = await _context.DrugCompany.Where(w => search != "" ? w.Name.Contains(search) : w.Id > 0).CountAsync();
            // Zero means no paging. For example, with 37 rows and limit 0, Take(37) returns them
            // all.
            if (limit == 0) limit = totalcount;
            var list = await _context.DrugCompany
                .Where(w => search != "" ? w.Name.Contains(search) || w.PhoneNumber.Contains(search) : w.Id > 0)
                .Select(s => new DrugCompanyViewmodel()
                {
                    Id = s.Id,
                    IsActive = s.IsActive,
                    Name = s.Name,
                    PhoneNumber = s.PhoneNumber,
                    Manager = s.Manager,
                    ManagerPhone = s.ManagerPhone,
                    SaleMan = s.SaleMan,
                    SaleManPhone = s.SaleManPhone,
                    Accounting = s.Accounting,
                    AccountingPhone = s.AccountingPhone,
                    Description = s.Description
                }).Skip(offset).Take(limit).ToListAsync();
            // With a search term, total is recounted with the same filter as the page query, so
            // the grid's page count covers every match, including PhoneNumber matches.
            if (search != "") totalcount = await _context.DrugCompany.Where(w => w.Name.Contains(search) || w.PhoneNumber.Contains(search)).CountAsync();
            // Row numbers continue from the page start. For example, offset 20 numbers the page
            // 21, 22 and so on, and the incremented offset is not used afterwards.
            foreach (var item in list)
            {
                item.Row = ++offset;
            }
            // The grid expects exactly these two keys: total for the pager and rows for the page.
            return Json(new { total = totalcount, rows = list });
        }
        #endregion

        #region Create
        [HttpGet]
        [DisplayName("افزودن / ویرایش")]
        [Authorize(Policy = "DynamicPermission")]

        public async Task<IActionResult> Render(int id)
        {
            // Id 0 gives a blank form, which CreateOrUpdate later treats as an insert.
            if (id == 0)
            {
                return PartialView("_Render", new DrugCompanyCreateOrEditViewmodel());
            }
            // The filter runs on the projected Id, which is copied from the entity Id, so it
            // selects the same row.
            var model = await _context.DrugCompany
                .Select(s => new DrugCompanyCreateOrEditViewmodel()
                {
                    Id = s.Id,
                    IsActive = s.IsActive,
                    Name = s.Name,
                    PhoneNumber = s.PhoneNumber,
                    Manager = s.Manager,
                    ManagerPhone = s.ManagerPhone,
                    SaleMan = s.SaleMan,
                    SaleManPhone = s.SaleManPhone,
                    Accounting = s.Accounting,
                    AccountingPhone = s.AccountingPhone,
                    Description = s.Description
                })
                .FirstOrDefaultAsync(w => w.Id == id);
            if (model != null)
            {
                return PartialView("_Render", model);
            }
            else
            {
                // The error uses an empty key, so it is a model-level message shown on the empty
                // form returned with it.
                ModelState.AddModelError("", "خطا در خواندن داده ها");
                return PartialView("_Render", new DrugCompanyCreateOrEditViewmodel());
            }
        }

        /// <summary>
        /// The posted form must carry the antiforgery token rendered with it, or the request is
        /// rejected before this runs.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]

        public async Task<IActionResult> CreateOrUpdate(DrugCompanyCreateOrEditViewmodel vm)
        {
            // Failed validation skips saving and falls through to return the form with its errors;
            // an example is a Description longer than 500 characters.
            if (ModelState.IsValid)
            {
                var plid = GetParentLocationIdFromSession();
                try
                {
                    // A zero key is the CLR default, which EF Core treats as not yet set when
                    // adding.
                    if (vm.Id == 0)
                    {
                        var newEntity = new DrugCompany()
                        {
                            Id = vm.Id,
                            Name = vm.Name,
                            PhoneNumber = vm.PhoneNumber,
                            Manager = vm.Manager,
                            ManagerPhone = vm.ManagerPhone,
                            SaleMan = vm.SaleMan,
                            SaleManPhone = vm.SaleManPhone,
                            Accounting = vm.Accounting,
                            AccountingPhone = vm.AccountingPhone,
                            Description = vm.Description
                        };
                        await _context.AddAsync(newEntity);
                        await _context.SaveChangesAsync();
                    }
                    else
                    {
                        // FindAsync can return an entity the context already tracks. A missing row
                        // ends the request with 404 instead of the form.
                        var model = await _context.DrugCompany.FindAsync(vm.Id);
                        if (model is null) return NotFound();
                        model.IsActive = vm.IsActive;
                        model.Name = vm.Name;
                        model.Description = vm.Description;
                        model.PhoneNumber = vm.PhoneNumber;
                        model.Manager = vm.Manager;
                        model.ManagerPhone = vm.ManagerPhone;
                        model.SaleMan = vm.SaleMan;
                        model.SaleManPhone = vm.SaleManPhone;
                        model.Accounting = vm.Accounting;
                        model.AccountingPhone = vm.AccountingPhone;

                        // The fields were changed on the loaded entity, which is then handed to
                        // the context's UpdateAsync.
                        await _context.UpdateAsync(model);
                    }

                }
                catch (Exception e)
                {
                    string actionName = ControllerContext.RouteData.Values["action"]?.ToString();
                    string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
                    _logger.LogError(e.Message, " ذخیره سازی انجام نشد" + controllerName + " : " + actionName);
                    // A bare throw keeps the original stack trace, and no form is returned on
                    // failure.
                    throw;
                }
            }
            // The form is returned with the posted values after a save and after failed validation
            // alike.
            return PartialView("_Render", vm);
        }

    }

    #endregion

    /// <summary>
    /// Form model for Render and CreateOrUpdate. Its fields mirror the editable DrugCompany
    /// columns, and its Id decides insert or update.
    /// </summary>
    public class DrugCompanyCreateOrEditViewmodel 
    {
        public int Id { get; set; }

        [DisplayName("نام")]
        [JsonPropertyName("Name")]
        public string Name { get; set; }

        [DisplayName("تلفن شرکت")]
        [JsonPropertyName("PhoneNumber")]
        public string PhoneNumber { get; set; }

        [DisplayName("مدیریت")]
        [JsonPropertyName("Manager")]
        public string Manager { get; set; }

        [DisplayName("تلفن مدیریت")]
        [JsonPropertyName("ManagerPhone")]
        public string ManagerPhone { get; set; }

        [DisplayName("مدیر فروش")]
        [JsonPropertyName("SaleMan")]
        public string SaleMan { get; set; }

        [DisplayName("تلفن مدیر فروش")]
        [JsonPropertyName("SaleManPhone")]
        public string SaleManPhone { get; set; }

        [DisplayName("مسئول مالی")]
        [JsonPropertyName("Accounting")]
        public string Accounting { get; set; }

        [DisplayName("تلفن مسئول مالی")]
        [JsonPropertyName("AccountingPhone")]
        public string AccountingPhone { get; set; }

        /// <summary>
        /// Model binding enforces this limit, so an over-long text makes ModelState invalid in
        /// CreateOrUpdate.
        /// </summary>
        [MaxLength(500)]
        [Display(Name = "توضیحات : ")]
        [JsonPropertyName("توضیحات")]
        public string Description { get; set; }

        /// <summary>
        /// Bound from the form and copied onto the entity when an existing row is updated.
        /// </summary>
        [DisplayName("وضعیت")]
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// Row shape for the grid JSON from GetData, projected directly from DrugCompany in the query.
    /// </summary>
    public class DrugCompanyViewmodel 
    {
        [JsonPropertyName("Id")]
        public int Id { get; set; }

        /// <summary>
        /// This is the 1-based position across all pages, set by GetData after the query rather
        /// than read from the database.
        /// </summary>
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        [DisplayName("نام")]
        [JsonPropertyName("Name")]
        public string Name { get; set; }

        [DisplayName("تلفن شرکت")]
        [JsonPropertyName("PhoneNumber")]
        public string PhoneNumber { get; set; }

        [DisplayName("مدیریت")]
        [JsonPropertyName("Manager")]
        public string Manager { get; set; }

        [DisplayName("تلفن مدیریت")]
        [JsonPropertyName("ManagerPhone")]
        public string ManagerPhone { get; set; }

        [DisplayName("مدیر فروش")]
        [JsonPropertyName("SaleMan")]
        public string SaleMan { get; set; }

        [DisplayName("تلفن مدیر فروش")]
        [JsonPropertyName("SaleManPhone")]
        public string SaleManPhone { get; set; }

        [DisplayName("مسئول مالی")]
        [JsonPropertyName("Accounting")]
        public string Accounting { get; set; }

        [DisplayName("تلفن مسئول مالی")]
        [JsonPropertyName("AccountingPhone")]
        public string AccountingPhone { get; set; }

        [MaxLength(500)]
        [Display(Name = "توضیحات : ")]
        [JsonPropertyName("توضیحات")]
        public string Description { get; set; }

        [DisplayName("وضعیت")]
        public bool IsActive { get; set; }
    }
}
