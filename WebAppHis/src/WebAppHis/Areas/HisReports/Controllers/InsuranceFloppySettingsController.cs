/*
 * Controller that lists, loads and saves insurance floppy settings, scoped to the parent location
 * id held in session. Index renders the shared IndexPublic1 table page, and GetData returns its
 * rows as JSON. Render returns the _Render form, either blank or filled from a stored record. The
 * form posts back to CreateOrUpdate through Ajax, which updates an existing record or inserts a
 * new one tied to the session location and then re-renders the form.
 */
using Common.Attributes;
using Common.Utilities;
using Data;
using Entities.HIS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;
using Service.Contracts;
using Service.HisRepository.Interfaces;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;
using ViewModels.HisViewModels.InsuranceViewModels;
using ViewModels.ReportRequiermentsViewModels;

namespace WebAppHis.Areas.HisReports.Controllers
{
    [Area("HisReports")]
    [DisplayName("گزارشهای HIS|تعاریف دیسکت مسلح")]

    public class InsuranceFloppySettingsController : BaseHisReportDataController
    
    {
        /// <summary>
        /// The same context handed to the base class, queried here directly for
        /// InsuranceFloppySetting.
        /// </summary>
        private readonly PortalDbContext _context;
        private readonly ILocationsRepository _locations;
        private readonly IMemoryCache _cache;

        public InsuranceFloppySettingsController(IApplicationUserManager usermanager, PortalDbContext context, IInsurerRepository insurer, IDoctorsRepository doctors, IExpertProviderServiceRepository provider, ILocationsRepository locations, IAdmissionReasonRepository reason, IJanbazOfficesRepository janbazOffices, IMasterServiceGroupRepository groups, IMasterServiceSubGroupRepository subGroup, IMemoryCache cache, IHttpContextAccessor accessor) : base(usermanager, context, insurer, doctors, provider, locations, reason, janbazOffices, groups, subGroup, accessor)
        {
            _context = context;
            _locations = locations;
            _cache = cache;
        }
        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public IActionResult Index()
        {
            var area = ControllerContext.RouteData.Values["area"]?.ToString();
            var action = ControllerContext.RouteData.Values["action"]?.ToString();
            var controller = ControllerContext.RouteData.Values["controller"]?.ToString();
            // Area and controller taken from the route reach the shared IndexPublic1 view through
            // ViewBag.
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(area, controller, " ............. ", 0, "", "", "_Table", "");
            return View("IndexPublic1");
        }
        [HttpGet]
        public async Task<JsonResult> GetData(string search, string? order, int offset, int limit, string? sort)
        {
            var total = 0;
            // A null or blank search becomes "", which turns off the WhereIf text filter below.
            search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();
            var plid = GetParentLocationIdFromSession();
            // A session without a parent location id (0) gets no JSON object back.
            if (plid == 0) return null;
             

            // Rows are limited to the session's location, and a search matches a substring in
            // Title, Code or FileName. The whole filtered set is loaded, with each enum display
            // name computed per row.
            var datas = await _context.Set<InsuranceFloppySetting>().AsNoTracking().Where(w => w.ParentLocationId == plid).WhereIf(search != "", w => w.Title.Contains(search) || w.Code.Contains(search) || w.FileName.Contains(search))
                .Select(s => new InsuranceFloppySettingViewmodel { Id = s.Id, Title = s.Title, Code = s.Code, FileName = s.FileName, IsActive = s.IsActive, AdmitFloppyType = s.AdmitFloppyType, AdmitFloppyTypeName = s.AdmitFloppyType.GetEnumDisplayName() }).ToListAsync();
            total = datas.Count();
            // Paging happens in memory: total counts every match, and limit 0 means all rows. For
            // example, 25 matches with offset 10 and limit 10 return matches 11–20.
            datas = datas.Skip(offset).Take(limit == 0 ? total : limit).ToList();

            foreach (var l in datas)
                l.Row = ++offset;

            if (limit == 0)
                limit = total;
            // The client table reads total for paging and rows for the current page.
            return Json(new { total = total, rows = datas });
        }
        [HttpGet]
        [DisplayName("افزودن / ویرایش")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Render(int id)
        {
            // Id 0 means a new record, so the form starts empty.
            if (id == 0)
                return View("_Render", new InsuranceFloppySettingViewmodel());

            // Looks the record up by primary key alone.
            var model = await _context.Set<InsuranceFloppySetting>().FindAsync(id);
             
            if (model == null)
                return NotFound();

            // AdmitFloppyTypeName is left unset; the form needs only the enum value.
            var vm = new InsuranceFloppySettingViewmodel
            {
                Id = model.Id,
                FileName = model.FileName,
                IsActive = model.IsActive,
                Code = model.Code,
                Title = model.Title,
                AdmitFloppyType = model.AdmitFloppyType,
            };

            return View("_Render", vm);
        }
        [HttpPost]
        [AjaxOnly]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateOrUpdate(InsuranceFloppySettingViewmodel vm)
        {
            // If validation fails, nothing is saved and the submitted values are redisplayed.
            if (ModelState.IsValid)
            {
                if (vm.Id != 0)
                {
                     
                    var model = await _context.Set<InsuranceFloppySetting>().FindAsync(vm.Id);

                    if (model == null)
                        return NotFound();

                    // Only the editable fields are copied, so the record keeps its
                    // ParentLocationId.
                    model.FileName = vm.FileName;
                    model.IsActive = vm.IsActive;
                    model.Code = vm.Code;
                    model.Title = vm.Title;
                    model.AdmitFloppyType = vm.AdmitFloppyType;
                     // Saved through UpdateAsync, whereas the insert branch calls SaveChangesAsync
                     // itself.
                     await _context.UpdateAsync(model);
                }
                else
                {


                    // The new record is stamped with the session location so GetData lists it.
                    // IsActive is not copied, so the entity's initial value stays.
                    var newData = new InsuranceFloppySetting()
                    {
                        Title = vm.Title,
                        FileName = vm.FileName,
                        Code = vm.Code,
                        ParentLocationId = GetParentLocationIdFromSession(),
                        AdmitFloppyType=vm.AdmitFloppyType
                    };

                    await _context.AddAsync(newData);
                    await _context.SaveChangesAsync();
                }
            }
            // Every outcome returns the submitted model. After an insert, vm.Id stays 0 because
            // newData.Id is not copied back.
            return View("_Render", vm);
        }
    }
}
