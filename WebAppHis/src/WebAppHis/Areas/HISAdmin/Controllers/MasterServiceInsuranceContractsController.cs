/*
 * Manages contract rows that link a master service to an insurer location and an insurer history,
 * along with each row's MoeenCode and TafzilCode. Index checks that the history belongs to the
 * location and hands names to a table view, which pages rows through GetData as JSON. Render and
 * RenderByCategory return modal forms. Their posts, CreateOrUpdate and CreateOrUpdateByCategory,
 * replace any existing rows for the same service and location by deleting them and adding new
 * ones, and they use GetSubCategory and GetServiceName for the cascading dropdowns. The remaining
 * actions delete one row or rewrite the two codes for one row or for every row of a location and
 * history.
 */
#region

using System.ComponentModel;
using System.Text.Json;
using Common.Attributes;
using Common.Utilities;
using Data;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using ViewModels.HIS.HisAdmin;
using ViewModels.HIS.Views;
using ViewModels.ReportRequiermentsViewModels;
using WebAppHis.Areas.VELTEVEX.Controllers;
using static Common.Utilities.EnumExtensions;

#endregion

namespace WebAppHis.Areas.HISAdmin.Controllers;

[Area("HISAdmin")]
[DisplayName("تنظیمات HIS|اعمال تعرفه و مبلغ بیمه")]
public class MasterServiceInsuranceContractsController : BaseVELTEVEXController
{

    /// <summary>
    /// The same PortalDbContext instance is also handed to the base controller, and every query and
    /// save in this controller goes through it.
    /// </summary>
    private readonly PortalDbContext _Context;

    public MasterServiceInsuranceContractsController(PortalDbContext context, IApplicationUserManager usermanager) :
        base(usermanager, context)
    {
        _Context = context;
    }


    [HttpGet]
    [DisplayName("مشاهده")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> Index(int insurerlocationid, int insurerhistoryid)
    {
        // A zero id means the route value is missing, so the page is never rendered without both a
        // location and a history.
        if (insurerlocationid == 0 || insurerhistoryid == 0) return NotFound();
        // The history must belong to the given insurer location; a mismatched pair yields null and
        // NotFound. The includes load the location and insurer names used below.
        var model = await _Context.InsurerHistories.Include(i => i.InsurersLocations).ThenInclude(i => i.Locations)
            .Include(i => i.Insurers).Where(w => w.InsurersLocationsId == insurerlocationid && w.Id == insurerhistoryid)
            .FirstOrDefaultAsync();

        if (model == null) return NotFound();
        // A history whose location link has no Locations record is also rejected, so past this
        // point the empty-string fallback on the next line is only a guard.
        if (model.InsurersLocations.Locations is null) return NotFound();
        var locationname = model.InsurersLocations.Locations is not null ? model.InsurersLocations.Locations.LocationName : "";
        // Area and controller names come from the current route rather than literals and are
        // passed into TableFieldsViewModel.
        var areaName = ControllerContext.RouteData.Values["area"]?.ToString();
        var actionName = ControllerContext.RouteData.Values["action"]?.ToString();
        var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
        // The table is titled with MasterServiceInsuranceContract's class description and carries
        // the location id and name, with "_MSICTable" as the partial argument.
        var tableFieldsView = new TableFieldsViewModel(areaName, controllerName, typeof(MasterServiceInsuranceContract).GetClassDescription(), insurerlocationid, "", locationname, "_MSICTable", "");
        // Field1 to Field3 carry the history id, the insurer name and the history name to the
        // view.
        tableFieldsView.Field1 = insurerhistoryid.ToString();
        tableFieldsView.Field2 = model.InsurersLocations.Insurers.InsurerName;
        tableFieldsView.Field3 = model.HistoryName;
        ViewBag.TableFieldsViewModel = tableFieldsView;

        return View("Index");
    }

    /// <summary>
    /// Server-side paging endpoint. Offset and limit count rows; sort and order are accepted, but
    /// rows are always ordered by service name.
    /// </summary>
    public async Task<IActionResult> GetData(int offset, int limit, string sort, string order, string searchText,
        int insurerlocationid, int insurerhistoryid)
    {
        if (insurerlocationid == 0 || insurerhistoryid == 0) return NotFound();
        // A blank search becomes "", and Contains("") matches every row, so the filter below then
        // keeps all rows of the location and history.
        if (searchText.HasValue(true))
            searchText = searchText.CleanString();
        else
            searchText = "";
        // Rows are limited to one location and history, then matched on service name, display name
        // or national code.
        var model = _Context.MasterServiceInsuranceContract
            .Where(w => w.InsurerlocationId == insurerlocationid && w.InsurerHistoryId == insurerhistoryid)
            .Where(w => w.MasterService.ServiceName.Contains(searchText) || w.MasterService.DisplayServiceName.Contains(searchText) || w.MasterService.NationalCode.Contains(searchText));

        // The count is taken before paging, so total is the full match count, not the page size.
        var total = await model.CountAsync();
        // A limit of 0 means all rows: with 37 matches, offset 0 and limit 0 becomes Take(37).
        if (limit == 0) limit = total;

        // The projection runs inside the query, so only the listed columns are read. When
        // ServiceName is empty, the row shows the first 50 characters of DisplayServiceName.
        var list = await model.OrderBy(o => o.MasterService.ServiceName)
            .Skip(offset)
            .Take(limit).AsNoTracking().Select(s => new MasterServiceInsuranceContractViewmodel
            {
                MasterServiceId = s.MasterServiceId,
                MasterServiceName = !string.IsNullOrEmpty(s.MasterService.ServiceName) ? s.MasterService.ServiceName : s.MasterService.DisplayServiceName.Substring(0, 50),
                ServiceGroupName = s.MasterService.GroupCategory.GroupCategoryName,
                NationalCode = s.MasterService.NationalCode,
                InsurerHistoryId = s.InsurerHistoryId,
                InsurerHistoryName = s.InsurerHistory.HistoryName,
                InsurerlocationId = s.InsurerlocationId,
                InsurerName = s.InsurerHistory.Insurers.InsurerName,
                LocationName = s.InsurersLocations.Locations.LocationName,
                Description = s.Description,
                IsActive = s.IsActive,
                MoeenCode = s.MoeenCode,
                TafzilCode = s.TafzilCode
            }).ToListAsync();

        // Row numbers continue from the offset: with offset 20 the page is numbered 21, 22 and so
        // on.
        foreach (var item in list) item.Row = ++offset;
        if (searchText != "")
            total = model.Count();
        // The anonymous object serializes to properties named total and rows.
        return Json(new { total, rows = list });
    }

    [HttpGet]
    [DisplayName("درج و ویرایش")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> Render(int id, int insurerlocationid, int insurerhistoryid,
        string ServiceGroupName)
    {
        // Only the location is required here. A zero history id finds no history and falls through
        // to the else branch.
        if (insurerlocationid == 0) return NotFound();
        var vm = new MasterServiceInsuranceContractViewmodel();

        var model1 = await _Context.InsurerHistories.Where(w => w.Id == insurerhistoryid)
            .Include(i => i.Insurers)
            .Include(i => i.InsurersLocations)
            .FirstOrDefaultAsync();

        // In this branch MasterServiceId is not taken from id. It is set only further down, when a
        // contract for id and the location is found.
        if (model1 != null)
            vm = new MasterServiceInsuranceContractViewmodel
            {
                InsurerHistoryId = model1.Id,
                InsurerlocationId = insurerlocationid,
                Description = model1.Description,
                IsActive = model1.IsActive,
                InsurerHistoryName = model1.HistoryName,
                InsurerName = model1.Insurers.InsurerName
            };
        else
            vm = new MasterServiceInsuranceContractViewmodel
            {
                MasterServiceId = id,
                InsurerlocationId = insurerlocationid,
                InsurerHistoryId = insurerhistoryid,
                InsurerHistoryName = ServiceGroupName
            };

        if (id > 0)
        {
            // The lookup is by service and location, not history. SingleOrDefaultAsync throws if
            // two rows share that pair, so the code assumes at most one contract per service and
            // location.
            var model = await _Context.MasterServiceInsuranceContract
                .Where(w => w.MasterServiceId == id && w.InsurerlocationId == insurerlocationid).Include(i => i.InsurerHistory)
                .Include(i => i.InsurersLocations).ThenInclude(i => i.Insurers)
                .SingleOrDefaultAsync();

     
            if (model == null)
            {
                // A missing row is reported through ModelState, but the form still comes back with
                // the prefilled values.
                ModelState.AddModelError(string.Empty, "اطلاعات یافت نشد");
            }
            else
            {
                vm.InsurerHistoryId = model.InsurerHistoryId;
                vm.MasterServiceId = model.MasterServiceId;
                vm.Description = model.Description;
                vm.IsActive = model.IsActive;
                vm.InsurerHistoryName = model.InsurerHistory.HistoryName;
                vm.InsurerName = model.InsurersLocations.Insurers.InsurerName;
                vm.MoeenCode = model.MoeenCode;
                vm.TafzilCode = model.TafzilCode;

            }
        }
        else
        {
            // Groups flagged as drug groups are excluded; `!= true` keeps every group not flagged
            // true.
            ViewBag.GroupCategoryID = new SelectList(await _Context.MasterServiceGroupCategory.AsNoTracking().OrderBy(o => o.GroupCategoryName).Where(w => w.IsDrugGroup != true).ToListAsync(), "Id",
                "GroupCategoryName");
        }





        return PartialView("_Render", vm);
    }

    [HttpPost]
    [AjaxOnly]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> CreateOrUpdate(MasterServiceInsuranceContractViewmodel viewmodel)
    {
        // All three ids are required; a zero in any of them is reported as no service chosen.
        if (viewmodel.MasterServiceId == 0 || viewmodel.InsurerlocationId == 0 || viewmodel.InsurerHistoryId == 0)
            ModelState.AddModelError("", "نام خدمت را انتخاب نمایید");
        if (ModelState.IsValid)
        {
            // A negative service id passes the zero check above but skips saving here, so the form
            // just comes back.
            if (viewmodel.MasterServiceId > 0)
            {
                // The match ignores the history, so posting a service already contracted under
                // another history for this location replaces that row.
                var editmodel = await _Context.MasterServiceInsuranceContract
                  .SingleOrDefaultAsync(w =>
                      w.MasterServiceId == viewmodel.MasterServiceId &&
                      w.InsurerlocationId == viewmodel.InsurerlocationId);

                if (editmodel != null)
                {
                    try
                    {
                        // The Remove and the Add are tracked together and reach the database in
                        // the one SaveChangesAsync below. If that save fails, neither change is
                        // written.
                        _Context.MasterServiceInsuranceContract.Remove(editmodel);
                        var model = new MasterServiceInsuranceContract
                        {
                            InsurerHistoryId = viewmodel.InsurerHistoryId,
                            MasterServiceId = viewmodel.MasterServiceId,
                            InsurerlocationId = viewmodel.InsurerlocationId,
                            Description = viewmodel.Description,
                            IsActive = viewmodel.IsActive,
                            MoeenCode = viewmodel.MoeenCode,
                            TafzilCode = viewmodel.TafzilCode
                        };
                        _Context.Add(model);
                        await _Context.SaveChangesAsync();
                        TempData["notification"] = "ویرایش اطلاعات با موفقیت انجام شد.";

                    }
                    catch (DbUpdateConcurrencyException dgae)
                    {
                        var message = dgae.Message;
                        var data = dgae.Data;
                        var entry = dgae.Entries.Single();
                        var databaseEntry = await entry.GetDatabaseValuesAsync();
                        if (databaseEntry == null)
                        {
                            message = "ذخیره سازی انجام نشد . داده ها توسط کاربر دیگری حذف شده است.";
                            ModelState.AddModelError(string.Empty, message);
                            TempData["notification"] = message;
                        }
                        else
                        {
                            message = @"ذخیره سازی انجام نشد. داده ها توسط کاربر دیگری در حال ویرایش است.";
                            ModelState.AddModelError(string.Empty, message);
                            editmodel.RowVersion = editmodel.RowVersion;
                            // Dropping RowVersion from ModelState means the redisplayed form
                            // renders the model's value instead of the posted one.
                            ModelState.Remove("RowVersion");
                        }
                    }
                }
                else
                {
                    // No row exists yet for this service and location, so this is a plain insert.
                    var model = new MasterServiceInsuranceContract
                    {
                        InsurerHistoryId = viewmodel.InsurerHistoryId,
                        MasterServiceId = viewmodel.MasterServiceId,
                        InsurerlocationId = viewmodel.InsurerlocationId,
                        Description = viewmodel.Description,
                        IsActive = viewmodel.IsActive,
                        MoeenCode = viewmodel.MoeenCode,
                        TafzilCode = viewmodel.TafzilCode
                    };
                    await _Context.MasterServiceInsuranceContract.AddAsync(model);
                    await _Context.SaveChangesAsync();
                    TempData["notification"] = "درج اطلاعات با موفقیت انجام شد.";

                }
            }

        }

        // The dropdowns are rebuilt on every post, valid or not, because the returned _Render
        // partial needs them. The posted ids preselect the choices.
        ViewBag.GroupCategoryID = new SelectList(await _Context.MasterServiceGroupCategory.AsNoTracking().OrderBy(o => o.GroupCategoryName)
         .Where(w => w.IsDrugGroup != true).ToListAsync(), "Id",
                "GroupCategoryName", viewmodel.SubCategoryId);

        ViewBag.SubCategoryId = new SelectList(await _Context.MasterServiceSubCategory.AsNoTracking()
                      .OrderBy(o => o.SubCategoryName).Where(w => w.GroupCategoryId == viewmodel.GroupCategoryId && w.IsActive == true)
                      .ToListAsync(), "Id", "SubCategoryName", viewmodel.SubCategoryId);
        // The option text is "ServiceName - DisplayServiceName", or just DisplayServiceName when
        // ServiceName is empty.
        ViewBag.MasterServiceID = new SelectList(await _Context.MasterServices.AsNoTracking()
                      .Where(w => w.SubCategoryId == viewmodel.SubCategoryId && w.IsActive == true)
                      .Select(s => new
                      {
                          MasterServiceId = s.Id,
                          ServiceName = (string.IsNullOrEmpty(s.ServiceName) ? "" : s.ServiceName + " - ") + s.DisplayServiceName
                      })
                      .ToListAsync(), "MasterServiceId", "ServiceName");

        return PartialView("_Render", viewmodel);
    }

    [HttpGet]
    [DisplayName(" درج و ویرایش گروهی")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> RenderByCategory(int id, int insurerlocationid, int insurerhistoryid)
    {
        if (insurerlocationid == 0) return NotFound();
        var vm = new MasterServiceInsuranceContractViewmodel();
        vm.MasterServiceId = id;
        vm.InsurerlocationId = insurerlocationid;
        vm.InsurerHistoryId = insurerhistoryid;

        if (id > 0)
        {
            // As in Render, SingleOrDefaultAsync throws if several rows share this service and
            // location.
            var model = await _Context.MasterServiceInsuranceContract
                .Where(w => w.MasterServiceId == id && w.InsurerlocationId == insurerlocationid)
                .SingleOrDefaultAsync();


            if (model == null)
            {
                ModelState.AddModelError(string.Empty, "اطلاعات یافت نشد");
            }
            else
            {
                vm.InsurerHistoryId = model.InsurerHistoryId;
                vm.MasterServiceId = model.MasterServiceId;
                vm.Description = model.Description;
                vm.IsActive = model.IsActive;
            }
        }
        else
        {
            ViewBag.GroupCategoryID = new SelectList(await _Context.MasterServiceGroupCategory.AsNoTracking().OrderBy(o => o.GroupCategoryName)
                .Where(w => w.IsDrugGroup != true)
                .ToListAsync(), "Id", "GroupCategoryName");
        }

        return PartialView("_RenderGroups", vm);
    }

    [HttpPost]
    [AjaxOnly]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> CreateOrUpdateByCategory(MasterServiceInsuranceContractViewmodel viewmodel)
    {
        if (viewmodel.SubCategoryId == 0 || viewmodel.InsurerlocationId == 0 || viewmodel.InsurerHistoryId == 0)
            ModelState.AddModelError("", "لطفا دسته خدمت را مشخص نمایید");
        if (ModelState.IsValid)
        {
            // Inactive services are neither removed nor added.
            var masterServiceIds = await _Context.MasterServices.Where(w => w.SubCategoryId == viewmodel.SubCategoryId)
                .Where(w => w.IsActive)
                .Select(s => s.Id)
                .ToListAsync();
            // Existing rows are matched by location only, whatever their history, so contracts
            // under earlier histories are replaced too.
            var model = await _Context.MasterServiceInsuranceContract
                .Where(w => w.InsurerlocationId == viewmodel.InsurerlocationId)
                .Where(w => masterServiceIds.Contains(w.MasterServiceId)).ToListAsync();

            try
            {
                // The removals and additions share one SaveChangesAsync. An empty subcategory adds
                // nothing and still saves.
                if (model.Count() != 0) _Context.RemoveRange(model);
                var msicList = new List<MasterServiceInsuranceContract>();
                foreach (var item in masterServiceIds)
                {
                    var msic = new MasterServiceInsuranceContract
                    {
                        InsurerHistoryId = viewmodel.InsurerHistoryId,
                        MasterServiceId = item,
                        InsurerlocationId = viewmodel.InsurerlocationId,
                        Description = viewmodel.Description,
                        IsActive = viewmodel.IsActive,
                        MoeenCode = viewmodel.MoeenCode,
                        TafzilCode = viewmodel.TafzilCode
                    };
                    msicList.Add(msic);
                }
                await _Context.AddRangeAsync(msicList);
                await _Context.SaveChangesAsync();
                TempData["notification"] = "دسته خدمت اضافه شد";
            }
            catch (DbUpdateConcurrencyException dgae)
            {
                var message = dgae.Message;
                var data = dgae.Data;
                var entry = dgae.Entries.Single();
                // The same message choice as in CreateOrUpdate: null database values mean the row
                // is gone.
                var datavalue = await entry.GetDatabaseValuesAsync();
                if (datavalue == null)
                {
                    message = "ذخیره سازی انجام نشد . داده ها توسط کاربر دیگری حذف شده است.";
                    ModelState.AddModelError(string.Empty, message);
                    TempData["notification"] = message;
                }
                else
                {
                    message = "ذخیره سازی انجام نشد. داده ها توسط کاربر دیگری در حال ویرایش است.";
                    ModelState.AddModelError(string.Empty, message);
                    ModelState.Remove("RowVersion");
                }
            }

        }

        // The group list is reloaded because the returned _RenderGroups partial needs it.
        ViewBag.GroupCategoryID = new SelectList(await _Context.MasterServiceGroupCategory.AsNoTracking().OrderBy(o => o.GroupCategoryName)
           .Where(w => w.IsDrugGroup != true)
            .ToListAsync(), "Id", "GroupCategoryName");

        return PartialView("_RenderGroups", viewmodel);
    }

    [HttpGet]
    public async Task<IActionResult> RemoveService(long id, int InsurerlocationId, int InsurerHistoryId)
    {
        if (id == 0 || InsurerlocationId == 0 || InsurerlocationId == 0)
        {
            ModelState.AddModelError("", "خدمت معتبر نیست");
            return PartialView("_RemoveService");
        }

        // MasterService is included so the confirmation can show the service name and national
        // code.
        var model = await _Context.MasterServiceInsuranceContract.Include(i => i.MasterService)
            .FirstOrDefaultAsync(w => w.MasterServiceId == id && w.InsurerlocationId == InsurerlocationId && w.InsurerHistoryId == InsurerHistoryId);
        if (model == null)
        {
            ModelState.AddModelError("", "خدمت معتبر نیست");
            return PartialView("_RemoveService");
        }

        var vm = new MasterServiceInsuranceContractViewmodel
        {
            MasterServiceId = id,
            InsurerlocationId = model.InsurerlocationId,
            InsurerHistoryId = model.InsurerHistoryId,
            MasterServiceName = model.MasterService.ServiceName,
            NationalCode = model.MasterService.NationalCode,

        };
        return PartialView("_RemoveService", vm);
    }

    [HttpPost]
    [ValidateAntiForgeryToken]
    [AjaxOnly]
    [ActionName("RemoveService")]
    public async Task<IActionResult> DeleteService(MasterServiceInsuranceContractViewmodel vm)
    {
        if (vm.MasterServiceId == 0 || vm.InsurerlocationId == 0 || vm.InsurerHistoryId == 0)
        {
            ModelState.AddModelError("", "داده ها معتبر نیستند");
            return PartialView("_RemoveService", vm);
        }
        // The delete matches all three ids, so only the row that was shown on the confirmation is
        // removed.
        var model = await _Context.MasterServiceInsuranceContract
            .FirstOrDefaultAsync(w => w.MasterServiceId == vm.MasterServiceId && w.InsurerlocationId == vm.InsurerlocationId && w.InsurerHistoryId == vm.InsurerHistoryId);
        if (model == null)
        {
            ModelState.AddModelError("", "داده ها معتبر نیستند");
            return PartialView("_RemoveService", vm);
        }
        _Context.MasterServiceInsuranceContract.Remove(model);
        await _Context.SaveChangesAsync();
        TempData["notification"] = "خدمت حذف شد";
        return PartialView("_RemoveService", vm);
    }



    /// <summary>
    /// Reports whether any contract refers to the given history id.
    /// </summary>
    private bool MasterServiceInsuranceContractExists(int id)
    {
        return _Context.MasterServiceInsuranceContract.Any(e => e.InsurerHistoryId == id);
    }

    /// <summary>
    /// Thin wrapper that passes both arguments to GetGroupCategories and returns its list.
    /// </summary>
    public async Task<List<MasterServiceGroupCategory>> GetGroupCategory(int id = 0, bool ignoreContract = false)
    {
        var model = await GetGroupCategories(id, ignoreContract);

        return model;
    }




    /// <summary>
    /// Returns JSON text for the subcategory dropdown; id 0 yields a JSON string literal instead of
    /// an array. With ignoreContract, every active subcategory of the group is listed. Otherwise
    /// only subcategories that have at least one non-drug service in MasterServicePriceView for the
    /// session's parent location are listed.
    /// </summary>
    public async Task<string> GetSubCategory(int id, bool ignoreContract = false)
    {
        if (id == 0)
        {
            return JsonSerializer.Serialize("موردی یافت نشد");
        }
        if (ignoreContract)
        {

            var items = await _Context.MasterServiceSubCategory.AsNoTracking()
                .OrderBy(o => o.SubCategoryName)
                .Where(w => w.GroupCategoryId == id && w.IsActive == true)
                .Select(s => new { SubCategoryId = s.Id, s.SubCategoryName }).ToListAsync();
            var jsonresult = JsonSerializer.Serialize(items);
            return jsonresult;

        }
        else
        {
            // plid filters the price view. The distinct subcategory ids are loaded first and then
            // used in Contains, which becomes an IN list in the second query.
            var plid = GetParentLocationIdFromSession();

            var mspc = _Context.MasterServicePriceView.AsNoTracking()
                .Where(w => w.LocationId == plid && w.IsDrug != true)
                .Select(s => s.SubCategoryId).Distinct();

            var servicesSubCategoryId = await mspc.ToListAsync();

            var items = await _Context.MasterServiceSubCategory
                .Where(w => servicesSubCategoryId.Contains(w.Id) && w.IsActive == true)
                .AsNoTracking().OrderBy(o => o.SubCategoryName)
                .Where(w => w.GroupCategoryId == id && w.IsActive == true)
                .Select(s => new { SubCategoryId = s.Id, s.SubCategoryName }).ToListAsync();

            var jsonresult = JsonSerializer.Serialize(items);
            return jsonresult;
        }


    }



    /// <summary>
    /// Returns JSON text for the service dropdown of a subcategory; id 0 yields a JSON string
    /// literal. With ignoreContract, the text is NationalCode plus ServiceName, or the first 100
    /// characters of DisplayServiceName. Otherwise only services priced for the parent location are
    /// listed, as NationalCode then "ServiceName - " then DisplayServiceName; for example, code 801
    /// with names A and B gives "801 A - B".
    /// </summary>
    public async Task<string> GetServiceName(int id, bool ignoreContract = false)
    {
        if (id == 0)
        {
            return JsonSerializer.Serialize("موردی یافت نشد");

        }
        if (ignoreContract)
        {

            var items = await _Context.MasterServices.Where(w => w.SubCategoryId == id && w.IsActive == true)
            .AsNoTracking().OrderBy(o => o.NationalCode)
            .Select(s => new { MasterServiceId = s.Id, ServiceName = s.NationalCode + " " + (!string.IsNullOrEmpty(s.ServiceName) ? s.ServiceName : s.DisplayServiceName.Substring(0, 100)) }).ToListAsync();
            var jsonresult = JsonSerializer.Serialize(items);
            return jsonresult;


        }
        else
        {
            var plid = GetParentLocationIdFromSession();

            // Unlike GetSubCategory, this price-view filter does not exclude drug rows.
            var masterServicesId = await _Context.MasterServicePriceView
                .AsNoTracking()
                .Where(w => w.LocationId == plid)
                .Select(s => s.MasterServiceId).Distinct().ToListAsync();


            var items = await _Context.MasterServices.Where(w => w.SubCategoryId == id).Where(w => masterServicesId.Contains(w.Id))
                .Where(w => w.IsActive == true)
                .AsNoTracking().OrderBy(o => o.NationalCode)
                .Select(s => new { MasterServiceId = s.Id, ServiceName = s.NationalCode + " " + (string.IsNullOrEmpty(s.ServiceName) ? "" : s.ServiceName + " - ") + s.DisplayServiceName }).ToListAsync();
            var jsonresult = JsonSerializer.Serialize(items);
            return jsonresult;

        }
    }

    /// <summary>
    /// GET for the bulk MoeenCode form, prefilled only with the location and history ids that the
    /// POST needs.
    /// </summary>
    public IActionResult UpdateAllMoeenCode(int insurerlocationId, int insurerHistoryId)
    {
        var vm = new MasterServiceInsuranceContractViewmodel();
        vm.InsurerlocationId = insurerlocationId;
        vm.InsurerHistoryId = insurerHistoryId;
        return PartialView("_UpdateAllMoeenCode", vm);
    }

    [HttpPost]
    [AjaxOnly]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> UpdateAllMoeenCode(MasterServiceInsuranceContractViewmodel vm)
    {
        if (vm.InsurerlocationId == 0 || vm.InsurerHistoryId == 0)
            ModelState.AddModelError("", "داده ها معتبر نیستند");
        if (vm.MoeenCode is 0)
        {
            ModelState.AddModelError("", "کد معین وارد نشده است");

        }
        if (ModelState.IsValid)
        {
            var model = await _Context.MasterServiceInsuranceContract
                .Where(w => w.InsurerlocationId == vm.InsurerlocationId && w.InsurerHistoryId == vm.InsurerHistoryId).ToListAsync();

            // An empty set is reported as invalid data rather than silently saving nothing.
            if (!model.Any())
            {
                ModelState.AddModelError("", "داده ها معتبر نیستند");
                return PartialView("_UpdateAllMoeenCode",vm);
            }

            model.ForEach(f => f.MoeenCode = vm.MoeenCode);
            // The rows are already tracked from the query. UpdateRange marks every column as
            // modified, though only MoeenCode changed.
            _Context.UpdateRange(model);
            await _Context.SaveChangesAsync();
        }
        return PartialView("_UpdateAllMoeenCode", vm);
    }

    /// <summary>
    /// GET for the bulk TafzilCode form, prefilled with the location and history ids.
    /// </summary>
    public IActionResult UpdateAllTafzilCode(int insurerLocationId, int insurerHistoryId)
    {
        var vm = new MasterServiceInsuranceContractViewmodel();
        vm.InsurerlocationId = insurerLocationId;
        vm.InsurerHistoryId = insurerHistoryId;
        return PartialView("_UpdateAllTafzilCode", vm);
    }

    [HttpPost]
    [AjaxOnly]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> UpdateAllTafzilCode(MasterServiceInsuranceContractViewmodel vm)
    {
        if (vm.InsurerlocationId == 0 || vm.InsurerHistoryId == 0)
            ModelState.AddModelError("", "داده ها معتبر نیستند");
        if (vm.TafzilCode is 0)
        {
            ModelState.AddModelError("", "کد تفضیل وارد نشده است");

        }
        if (ModelState.IsValid)
        {
            var model = await _Context.MasterServiceInsuranceContract
                .Where(w => w.InsurerlocationId == vm.InsurerlocationId && w.InsurerHistoryId == vm.InsurerHistoryId).ToListAsync();

            if (!model.Any())
            {
                ModelState.AddModelError("", "داده ها معتبر نیستند");
                return PartialView("_UpdateAllTafzilCode", vm);
            }

            model.ForEach(f => f.TafzilCode = vm.TafzilCode);
            _Context.UpdateRange(model);
            await _Context.SaveChangesAsync();
        }
        return PartialView("_UpdateAllTafzilCode", vm);
    }

    /// <summary>
    /// Loads one contract's codes for editing. The error paths return the partial without a model.
    /// </summary>
    public async Task<IActionResult> EditServiceCode(long id, int insurerLocationId, int insurerHistoryId)
    {
        if (id == 0 || insurerLocationId == 0 || insurerHistoryId == 0)
        {
            ModelState.AddModelError("", "خدمت معتبر نیست");
            return PartialView("_EditServiceCode");
        }

        // MasterService is included so the form shows the service name and national code next to
        // the codes.
        var model = await _Context.MasterServiceInsuranceContract.Include(i => i.MasterService)
            .FirstOrDefaultAsync(w => w.MasterServiceId == id && w.InsurerlocationId == insurerLocationId && w.InsurerHistoryId == insurerHistoryId);
        if (model == null)
        {
            ModelState.AddModelError("", "خدمت معتبر نیست");
            return PartialView("_EditServiceCode");
        }

        var vm = new MasterServiceInsuranceContractViewmodel
        {
            MasterServiceId = id,
            InsurerlocationId = model.InsurerlocationId,
            InsurerHistoryId = model.InsurerHistoryId,
            MasterServiceName = model.MasterService.ServiceName,
            NationalCode = model.MasterService.NationalCode,
            MoeenCode = model.MoeenCode,
            TafzilCode = model.TafzilCode,
        };

        return PartialView("_EditServiceCode", vm);
    }

    [HttpPost]
    [AjaxOnly]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> UpdateServiceCode(MasterServiceInsuranceContractViewmodel vm)
    {

        if (vm.MasterServiceId == 0 || vm.InsurerlocationId == 0 || vm.InsurerHistoryId == 0)
        {
            ModelState.AddModelError("", "داده ها معتبر نیستند");
            return PartialView("_EditServiceCode", vm);
        }
        // The manual id check has already returned on failure, so this test only covers the
        // binder's own validation of the posted model.
        if (ModelState.IsValid)
        {
            var model = await _Context.MasterServiceInsuranceContract
                .FirstOrDefaultAsync(w => w.MasterServiceId == vm.MasterServiceId && w.InsurerlocationId == vm.InsurerlocationId && w.InsurerHistoryId == vm.InsurerHistoryId);
            if (model == null)
            {
                ModelState.AddModelError("", "داده ها معتبر نیستند");
                return PartialView("_EditServiceCode", vm);
            }

            model.MoeenCode = vm.MoeenCode;
            model.TafzilCode = vm.TafzilCode;
            // Persistence goes through the context's UpdateAsync.
            await _Context.UpdateAsync(model);
        }
        return PartialView("_EditServiceCode", vm);

    }


}
