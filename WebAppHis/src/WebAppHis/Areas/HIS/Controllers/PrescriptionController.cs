/*
 * Serves the ward prescription screens. Index checks that the user may reach the requested ward
 * location and opens a table view. GetInPatientsData fills that table with paged prescriptions of
 * bedridden admissions, using GetPaginateData for sorting, searching and row numbers. The create
 * actions add a Prescription, a PrescriptionDetail and a linked ServiceEvent in one save and
 * re-render partial views with their dropdowns. ChangeRequestItemQty and RemoveRequestItem edit a
 * detail together with its service event, then redraw the detail list through GetDetails. All
 * actions share the single injected PortalDbContext.
 */
using AutoMapper;
using Common.Utilities;
using Data;
using Entities.Drugstores;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using Service.HealthCareServices;
using Service.HisRepository.Interfaces;
using Services.Contracts;
using System.Linq.Dynamic.Core;
using ViewModels;
using ViewModels.HIS;
using ViewModels.HIS.HisAdmin;
using ViewModels.ReportRequiermentsViewModels;
using WebAppHis.Areas.UserPanel.Controllers;

namespace WebAppHis.Areas.HIS.Controllers;

/// <summary>
/// Hands every injected dependency to BaseHisController and uses its location-access and
/// sub-category lookups, which this class calls but does not define.
/// </summary>
public class PrescriptionController(IApplicationUserManager userManager, PortalDbContext context, IInsurerRepository insurer,
    IDoctorsRepository doctors, IExpertProviderServiceRepository provider, IHealthCareWebServices healthCare,
    ISecurityTrimmingService security, ILogger<BaseHisController> logger, ISmsSender smsSender, IServiceEventRepository serviceEvent)
    : BaseHisController(userManager, context, insurer, doctors, provider, healthCare, security, logger, smsSender, serviceEvent)
{
    /// <summary>
    /// Holds the captured context for use in every action below.
    /// </summary>
    private readonly PortalDbContext _context = context;
    public async Task<IActionResult> Index(int id)
    {
        // Id 0 means no location was chosen, so the request stops before any access lookup.
        if (id == 0) return NotFound();
        // Only locations of the Ward reception type that the current user can reach are returned
        // here.
        var location = await GetHasAccessLocationsByReceptionType(LocationReceptionType.Ward);

        // Having no accessible ward at all and asking for a ward outside the user's list both
        // redirect to the UserPanel work table with an error message, instead of returning an
        // error status.
        if (location == null || !location.Any()) return RedirectToAction(nameof(WorkTableController.Index), "WorkTable", new { area = "UserPanel", errorMessage = "بخش پذیرش تعریف نشده و یا دسترسی شما خوانده نشده است" });

        if (!location.Any(w => w.Id == id)) return RedirectToAction(nameof(WorkTableController.Index), "WorkTable", new { area = "UserPanel", errorMessage = "خطا در خواندن داده های بخش . دسترسی شما خوانده نشده است" });
        // The current area and controller come from route data, so the table view model points
        // back at whichever area and controller served this request.
        var areaName = ControllerContext.RouteData.Values["area"]?.ToString();
        var actionName = ControllerContext.RouteData.Values["action"]?.ToString();
        var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();

        ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, @"ایستگاه پرستاری", 0, "", "", "_Table", "");
        return View("IndexPublic1");
    }
    [HttpGet]
    public async Task<JsonResult> GetInPatientsData(string search, string order, int offset, int limit, string sort, int locationId, string fromDate, string toDate)
    {
        List<PrescriptionIndexViewmodel> model = [];
        // An empty search becomes "", and Contains("") matches every last name, so the search
        // filter then keeps all rows.
        search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();
        // Collects the ids of admissions at this location that are still bedridden. Both the count
        // and the page query use these ids, so prescriptions of discharged patients never appear.
        var inBed = await _context.Admissions.Where(w => w.LocationID == locationId).Include(p => p.Patients).ThenInclude(t => t.PatientRecords).Include(s => s.ServiceEvents).Include(i => i.Locations).Include(i => i.Insurers)
            .Where(w => w.DischargeType == DischargeType.Bedriden).ToListAsync();
        var inBedIds = inBed.Select(s => s.Id).ToList();

        // The count repeats the page query's filters without its paging, so the table can show the
        // total number of pages. The upper date bound passes true to the conversion, while the
        // lower bound does not.
        var total = await _context.Prescriptions.Where(w => inBedIds.Contains(w.AdmissionId))
        .Where(w => w.InsertDate >= fromDate.ConvertShamsiToMiladi())
        .Where(w => w.InsertDate <= toDate.ConvertShamsiToMiladi(true))
        .Include(i => i.Admission).ThenInclude(t => t.Patients)
        .Where(w => w.Admission.Patients.LastName.Contains(search) || w.AdmissionId.ToString() == search)
        .CountAsync();

        // Each known column title maps to a System.Linq.Dynamic.Core ordering string, with " desc"
        // added for descending. For example, the patient-name column sorted descending becomes
        // "Admission.Patients.LastName desc".
        switch (sort)
        {
            case "نام بیمار":
                if (order == "asc")
                    model = await GetPaginateData(offset, limit, "Admission.Patients.LastName", search, locationId, fromDate, toDate, inBedIds);
                else
                    model = await GetPaginateData(offset, limit, "Admission.Patients.LastName desc", search, locationId, fromDate, toDate, inBedIds);

                break;
            case "پزشک":
                if (order == "asc")
                    model = await GetPaginateData(offset, limit, "Doctors.LastName", search, locationId, fromDate, toDate, inBedIds);
                else
                    model = await GetPaginateData(offset, limit, "Doctors.LastName desc", search, locationId, fromDate, toDate, inBedIds);

                break;

            case "تاریخ":
                if (order == "asc")
                    model = await GetPaginateData(offset, limit, "DateIn", search, locationId, fromDate, toDate, inBedIds);
                else
                    model = await GetPaginateData(offset, limit, "DateIn desc", search, locationId, fromDate, toDate, inBedIds);

                break;

            case "کد ملی":
                if (order == "asc")
                    model = await GetPaginateData(offset, limit, "Patients.NationalCode", search, locationId, fromDate, toDate, inBedIds);
                else
                    model = await GetPaginateData(offset, limit, "Patients.NationalCode desc", search, locationId, fromDate, toDate, inBedIds);

                break;

            // An unknown or empty sort column falls back to newest prescriptions first.
            default:
                model = await GetPaginateData(offset, limit, "InsertDate desc", search, locationId, fromDate, toDate, inBedIds);
                break;
        }
        if (limit == 0)
            limit = total;


        return Json(new { total, rows = model });
    }
    private async Task<List<PrescriptionIndexViewmodel>> GetPaginateData(int offset, int limit, string orderBy, string searchText, int locationId,
     string fromDate, string toDate, List<long> admissionIds)
    {
        // The date range, the bedridden check and the search filter are applied again here, so the
        // page agrees with the total computed by the caller.
        var model = await _context.Prescriptions.Where(w => admissionIds.Contains(w.AdmissionId))
            .Where(w => w.InsertDate >= fromDate.ConvertShamsiToMiladi())
            .Where(w => w.InsertDate <= toDate.ConvertShamsiToMiladi(true))
            .Include(i => i.Admission).ThenInclude(t => t.Patients).ThenInclude(t => t.PatientRecords)
            .Include(s => s.Admission).ThenInclude(t => t.ServiceEvents)
            .Include(s => s.Admission).ThenInclude(i => i.Locations)
            .Include(s => s.Admission).ThenInclude(i => i.Insurers)
            .Where(w => w.Admission.DischargeType == DischargeType.Bedriden)
            .Where(w => w.Admission.Patients.LastName.Contains(searchText) || w.AdmissionId.ToString() == searchText)
            .OrderBy(orderBy)
            .Skip(offset)
            .Take(limit > 0 ? limit : int.MaxValue)
            .Select(s => new PrescriptionIndexViewmodel
            {
                AdmissionId = s.AdmissionId,
                FullName = s.Admission.Patients.LastName + " - " + s.Admission.Patients.FirstName,
                NationalCode = s.Admission.Patients.NationalCode,
                PrescriptionStatusTypeName = s.PrescriptionStatusType.GetEnumDisplayName(),
                PrescriptionStatusType = (int)s.PrescriptionStatusType,
                PersianInsertDate = s.InsertDate.ConvertMiladiToShamsi(""),
                Id = s.Id
            })
            .ToListAsync();
        // Row numbers continue from the offset. For example, with offset 20 the first row gets Row
        // 21 and the second gets Row 22.
        foreach (var item in model)
        {
            item.Row = ++offset;
        }
        return model;
    }

    [HttpGet]
    public async Task<IActionResult> CreatePrescription(long id, int locationId, int groupId)
    {

        if (id == 0)
            return NotFound();

        // FullName is formatted as last name, then " - ", then first name. The same format is used
        // in the other create actions.
        var vm = await _context.Admissions.Include(i => i.Patients).Where(w => w.Id == id)
        .Select(s => new PrescriptionFullCreateViewmodel
        {
            AdmissionId = s.Id,
            FullName = s.Patients.LastName + " - " + s.Patients.FirstName,
            groupId = groupId
        })
        .FirstOrDefaultAsync();

        if (vm == null)
            return NotFound();

        // Keeps only non-drug sub-categories of the chosen group, sorted by name, for the
        // sub-category dropdown.
        var subCategories = (await GetSubCategoriesWithOutSelectGroupsAndDoctorField(false))
        .Where(w => !w.IsDrug)
        .Where(w => w.GroupCategoryID == groupId)
        .OrderBy(o => o.SubCategoryName).ToList();


        // The trailing 1 preselects the entry whose Id equals 1, if the list has one.
        ViewData["SubCategoryId"] =
        new SelectList(subCategories, "Id", "SubCategoryName", 1);

        // The service dropdown is filled only for the first sub-category in name order, which
        // matches the entry the page shows first. With no sub-categories, the MasterServiceId
        // entry is not set at all.
        if (subCategories.Any())
        {
            ViewData["MasterServiceId"] =
            new SelectList(await _context.MasterServices.Where(w => w.SubCategoryId == subCategories.FirstOrDefault().Id)
            .Select(s => new { Id = s.Id, Name = s.ServiceName + " " + s.NationalCode }).OrderBy(o => o.Name)
            .ToListAsync(), "Id", "Name", 1);
        }

        return PartialView("_CreatePrescription", vm);
    }

    [HttpPost]
    public async Task<IActionResult> CreatePrescriptionCommit(PrescriptionFullCreateViewmodel vm, long id)
    {

        if (vm.AdmissionId == 0)
            return NotFound();
        if (!ModelState.IsValid)
            return NotFound();
        // Every detail gets exactly one ServiceEvent carrying the same service and quantity, with
        // zero amounts. ChangeItemQty and RemoveItem later find this event through its
        // PrescriptionDetailId.
        List<ServiceEvent> service = [new ServiceEvent {
          MasterServiceId= vm.MasterServiceId,
          TotalAmount=0,
          Amount=0,
          AdmissionId =vm.AdmissionId,
          Qty=vm.Qty
        }];

        if (id == 0)
        {
            // The prescription is only reachable through the detail's navigation property. Adding
            // the detail adds the whole graph, so both rows and the service event are written in
            // one SaveChanges.
            Entities.Drugstores.Prescription presc = new() { AdmissionId = vm.AdmissionId };
            Entities.Drugstores.PrescriptionDetail prescDetail = new()
            {
                Prescription = presc,
                MasterServiceId = vm.MasterServiceId,
                Qty = vm.Qty,
                ServiceEvents = service
            };
            await _context.AddAsync(prescDetail);
            await _context.SaveChangesAsync();
            // The new prescription id is read after saving, once the database has assigned it. It
            // is returned as both Id and PrescId so the next post appends to this prescription
            // instead of creating another one.
            vm.Id = presc.Id;
            vm.PrescId = presc.Id;

            // Reloads the prescription's active details so the partial view shows the full list,
            // including the item just added.
            vm.Details = await _context.PrescriptionDetails.Where(w => w.PrescriptionId == presc.Id).Where(w => w.IsActive)
            .Include(i => i.MasterService)
            .Select(s => new PrescriptionDetailViewmodel
            {
                Id = s.Id,
                ServiceName = s.MasterService.ServiceName,
                Qty = s.Qty,
                PersianServiceDate = s.InsertDate.ConvertMiladiToShamsi("")
            }).ToListAsync();
        }
        else
        {
            var prescDetail = new Entities.Drugstores.PrescriptionDetail
            {
                PrescriptionId = id,
                MasterServiceId = vm.MasterServiceId,
                Qty = vm.Qty,
                ServiceEvents = service

            };
            await _context.AddAsync(prescDetail);
            await _context.SaveChangesAsync();

            vm.Details = await _context.PrescriptionDetails.Where(w => w.PrescriptionId == prescDetail.PrescriptionId).Where(w => w.IsActive)
             .Include(i => i.MasterService)
             .Select(s => new PrescriptionDetailViewmodel
             {
                 Id = s.Id,
                 ServiceName = s.MasterService.ServiceName,
                 Qty = s.Qty,
                 PersianServiceDate = s.InsertDate.ConvertMiladiToShamsi("")
             }).ToListAsync();
            vm.Id = id;
            vm.PrescId = id;
        }
        // The service list is rebuilt from vm.groupId, so the form must post the group id back.
        // Its labels join service name, Persian name and display name, unlike the GET action's
        // name-and-national-code labels.
        var subCategories = (await GetSubCategoriesWithOutSelectGroupsAndDoctorField(false))
        .Where(w => !w.IsDrug).Where(w => w.GroupCategoryID == vm.groupId).OrderBy(o => o.SubCategoryName).ToList();
        if (subCategories.Any())
        {
            ViewData["MasterServiceId"] =
            new SelectList(await _context.MasterServices.Where(w => w.SubCategoryId == subCategories.FirstOrDefault().Id)
            .Select(s => new { Id = s.Id, Name = s.ServiceName + " - " + s.PersianName + " - " +
                                                s.DisplayServiceName }).OrderBy(o => o.Name)
            .ToListAsync(), "Id", "Name", 1);
        }
        return PartialView("_CreatePrescription", vm);
    }

    [HttpGet]
    public async Task<IActionResult> CreatePrescriptionDrug(long id, int locationId)
    {

        if (id == 0)
            return NotFound();

        var vm = await _context.Admissions.Include(i => i.Patients).Where(w => w.Id == id)
        .Select(s => new PrescriptionFullCreateViewmodel
        {
            AdmissionId = s.Id,
            FullName = s.Patients.LastName + " - " + s.Patients.FirstName,

        })
        .FirstOrDefaultAsync();

        if (vm == null)
            return NotFound();

        var drugsCategory = (await GetSubCategoriesWithOutSelectGroupsAndDoctorFieldForDrug()).OrderBy(o => o.SubCategoryName).ToList();


        ViewData["SubCategoryId"] =
        new SelectList(drugsCategory, "Id", "SubCategoryName", 1);

        if (drugsCategory.Any())
        {
            ViewData["MasterServiceId"] =
            new SelectList(await _context.MasterServices.Where(w => w.SubCategoryId == drugsCategory.FirstOrDefault().Id)
            .Select(s => new { Id = s.Id, Name = s.ServiceName + " - " + s.PersianName + " - " + s.DisplayServiceName }).OrderBy(o => o.Name)
            .ToListAsync(), "Id", "Name");
        }

        // Only active dosage types are offered. The list is loaded synchronously with ToList.
        ViewData["DrugDosageTypeId"] =
        new SelectList(_context.DrugDosageType.Where(w => w.IsActive).ToList(), "Id", "Name", 1);


        return PartialView("_CreatePrescriptionDrug", vm);
    }

    [HttpPost]
    public async Task<IActionResult> CreatePrescriptionCommitDrug(PrescriptionFullCreateViewmodel vm, long id)
    {

        if (vm.AdmissionId == 0)
            return NotFound();
        if (!ModelState.IsValid)
            return NotFound();

        List<ServiceEvent> service = [new ServiceEvent {
          MasterServiceId= vm.MasterServiceId,
          TotalAmount=0,
          Amount=0,
          AdmissionId =vm.AdmissionId,
          Qty=vm.Qty
        }];

        if (id == 0)
        {
            Entities.Drugstores.Prescription presc = new() { AdmissionId = vm.AdmissionId };
            Entities.Drugstores.PrescriptionDetail prescDetail = new() { Prescription = presc, MasterServiceId = vm.MasterServiceId, Qty = vm.Qty };
            prescDetail.ServiceEvents = service;
            await _context.AddAsync(prescDetail);
            await _context.SaveChangesAsync();
            vm.Id = presc.Id;
            vm.PrescId = presc.Id;
            vm.Details = await GetDetails(presc.Id, true);
        }
        else
        {
            var prescDetail = new Entities.Drugstores.PrescriptionDetail
            {
                PrescriptionId = id,
                MasterServiceId = vm.MasterServiceId,
                Qty = vm.Qty
            };
            prescDetail.ServiceEvents = service;
            await _context.AddAsync(prescDetail);
            await _context.SaveChangesAsync();
            vm.Details = await GetDetails(prescDetail.PrescriptionId, true);
            vm.Id = id;
            vm.PrescId = id;
        }

        // The dropdowns are rebuilt after the save, because the partial view re-renders the whole
        // drug form.
        var drugsCategory = (await GetSubCategoriesWithOutSelectGroupsAndDoctorFieldForDrug())
                   .OrderBy(o => o.SubCategoryName).ToList();


        ViewData["SubCategoryId"] =
        new SelectList(drugsCategory, "Id", "SubCategoryName", 1);

        if (drugsCategory.Any())
        {
            ViewData["MasterServiceId"] =
            new SelectList(await _context.MasterServices.Where(w => w.SubCategoryId == drugsCategory.FirstOrDefault().Id)
                .Select(s => new { Id = s.Id, Name = s.ServiceName + " - " + s.PersianName + " - " + s.DisplayServiceName }).OrderBy(o => o.Name)
                .ToListAsync(), "Id", "Name");
        }

        ViewData["DrugDosageTypeId"] =
        new SelectList(_context.DrugDosageType.Where(w => w.IsActive).ToList(), "Id", "Name", 1);

        return PartialView("_CreatePrescriptionDrug", vm);
    }



    /// <summary>
    /// Marks a prescription as Requested. It returns false when no prescription has the given id
    /// and true otherwise, without checking its current status.
    /// </summary>
    public async Task<bool> SendRequest(long id)
    {
        var model = await _context.Prescriptions.FindAsync(id);
        if (model == null) return false;
        model.PrescriptionStatusType = PrescriptionStatusType.Requested;
        await _context.UpdateAsync(model);
        return true;
    }

    /// <summary>
    /// Lists the active detail lines of one prescription. Drug mode differs only in also filling
    /// PersianName, which the drug detail partial uses.
    /// </summary>
    private async Task<List<PrescriptionDetailViewmodel>> GetDetails(long prescriptionId, bool isDrug = false)
    {
        if (isDrug)
            return await _context.PrescriptionDetails.Where(w => w.PrescriptionId == prescriptionId).Where(w => w.IsActive)
            .Include(i => i.MasterService)
            .Select(s => new PrescriptionDetailViewmodel
            {
                Id = s.Id,
                ServiceName = s.MasterService.ServiceName,
                PersianName = s.MasterService.PersianName,
                Qty = s.Qty,
                PersianServiceDate = s.InsertDate.ConvertMiladiToShamsi("")
            }).ToListAsync();

        return await _context.PrescriptionDetails.Where(w => w.PrescriptionId == prescriptionId).Where(w => w.IsActive)
            .Include(i => i.MasterService)
            .Select(s => new PrescriptionDetailViewmodel
            {
                Id = s.Id,
                ServiceName = s.MasterService.ServiceName,
                Qty = s.Qty,
                PersianServiceDate = s.InsertDate.ConvertMiladiToShamsi("")
            }).ToListAsync();
    }


    /// <summary>
    /// Adds qty to an item's quantity; a negative qty reduces it. It then redraws the drug or
    /// service detail partial from the current database state. The list is re-rendered whether or
    /// not the change was applied.
    /// </summary>
    public async Task<IActionResult> ChangeRequestItemQty(long id, int qty, long prescriptionId, bool isDrug = false)
    {
        // A zero item id or a zero prescription id gives 404 before any lookup.
        if (id == 0 || prescriptionId == 0) return NotFound();
        await ChangeItemQty(id, qty, prescriptionId);
        if (isDrug)
        {
            var model = await GetDetails(prescriptionId, isDrug);
            return PartialView("_PrescDetailsDrug", model);
        }
        var serviceList = await GetDetails(prescriptionId, false);
        return PartialView("_PrescDetails", serviceList);
    }

    /// <summary>
    /// The item must be active and belong to prescriptionId, so an item id paired with another
    /// prescription is not touched.
    /// </summary>
    private async Task<bool> ChangeItemQty(long itemId, int qty, long prescriptionId)
    {
        var model = await _context.PrescriptionDetails.Include(i => i.Prescription)
          .Where(w => w.Id == itemId)
          .Where(w => w.IsActive).Where(w => w.PrescriptionId == prescriptionId).FirstOrDefaultAsync();

        if (model == null) return false;
        // qty is a change, not the new total. For example, a stored 3 with qty -2 becomes 1, while
        // qty -3 gives 0 and is refused, so a quantity can never reach zero or below this way.
        var newQty = model.Qty + qty;
        if (newQty <= 0 || model.Qty <= 0)
            return false;
        model.Qty = newQty;
        await _context.UpdateAsync(model);

        // The linked ServiceEvent gets the same new quantity so the two records stay equal. A
        // detail without an event is still updated.
        var service = await _context.ServiceEvents.Where(w => w.PrescriptionDetailId == model.Id).FirstOrDefaultAsync();
        if (service != null)
        {
            service.Qty = newQty;
            await _context.UpdateAsync(service);
        }
        return true;
    }

    /// <summary>
    /// Deletes one item, then redraws the matching partial. Like ChangeRequestItemQty, it renders
    /// the list even when no matching item was found.
    /// </summary>
    public async Task<IActionResult> RemoveRequestItem(long id, int qty, long prescriptionId, bool isDrug = false)
    {
        if (id == 0 || prescriptionId == 0) return NotFound();
        await RemoveItem(id, qty, prescriptionId);
        if (isDrug)
        {
            var model = await GetDetails(prescriptionId, isDrug);
            return PartialView("_PrescDetailsDrug", model);
        }
        var serviceList = await GetDetails(prescriptionId, false);

        return PartialView("_PrescDetails", serviceList);
    }
    private async Task<bool> RemoveItem(long itemId, int qty, long prescriptionId)
    {
        var model = await _context.PrescriptionDetails.Include(i => i.Prescription).Where(w => w.Id == itemId)
          .Where(w => w.IsActive).Where(w => w.PrescriptionId == prescriptionId).FirstOrDefaultAsync();
        if (model == null) return false;

        // The detail and its first linked service event are both removed before a single
        // SaveChangesAsync, so they are deleted in the same save.
        _context.Remove(model);
        var service = await _context.ServiceEvents.Where(w => w.PrescriptionDetailId == model.Id).FirstOrDefaultAsync();
        if (service != null)
            _context.Remove(service!);
        await _context.SaveChangesAsync();
        return true;
    }


    /// <summary>
    /// Opens the group picker for an admission. Both the admission id and the location id must be
    /// non-zero, although only the admission is queried.
    /// </summary>
    public async Task<IActionResult> RenderService(long admissionId, int locationId)
    {
        if (admissionId == 0 || locationId == 0)
            return NotFound();

        var vm = await _context.Admissions.Include(i => i.Patients).Where(w => w.Id == admissionId)
         .Select(s => new PrescriptionCreateViewmodel
         {
             AdmissionId = s.Id,
             FullName = s.Patients.LastName + " - " + s.Patients.FirstName,
             NationalCode = s.Patients.NationalCode,
         })
         .FirstOrDefaultAsync();

        if (vm == null)
            return NotFound();
        // Group categories are taken from the master services that use them. Distinct leaves one
        // entry for each group id, name and drug flag, so a group appears once however many
        // services it has.
        var MasterServiceId = await _context.MasterServices.Include(i => i.GroupCategory).Select(s =>
        new { Id = s.GroupCategoryId, Name = s.GroupCategory.GroupCategoryName, IsDrugGroup = s.GroupCategory.IsDrugGroup }).Distinct().OrderBy(o => o.Name).ToListAsync();


        ViewData["GroupCategoryId"] =
        new SelectList(MasterServiceId.OrderBy(o => o.Name).ToList(), "Id", "Name");

        return PartialView("_RenderService", vm);
    }

    /// <summary>
    /// Creates an empty prescription for the admission as soon as a group is picked, before any
    /// item exists, and returns its id in the prescription partial.
    /// </summary>
    public async Task<IActionResult> CreatePrescription1(PrescriptionCreateViewmodel vm)
    {
        if (vm.AdmissionId == 0 || vm.GroupCategoryId == 0)
            return NotFound();

        // Errors on NationalCode are dropped, so that field alone cannot fail validation here.
        ModelState.Remove(nameof(vm.NationalCode));
        if (!ModelState.IsValid)
            return PartialView("_RenderService", vm);

        // Reloading the admission confirms that it exists and supplies the patient id and name for
        // the prescription view.
        var Admission = await _context.Admissions.Include(i => i.Patients).Where(w => w.Id == vm.AdmissionId)
       .Select(s => new PrescriptionCreateViewmodel
       {
           AdmissionId = s.Id,
           FullName = s.Patients.LastName + " - " + s.Patients.FirstName,
           NationalCode = s.Patients.NationalCode,
           PatientId = s.PatientID
       }).FirstOrDefaultAsync();
        if (Admission == null)
            return NotFound();

        var presc = new Entities.Drugstores.Prescription { AdmissionId = vm.AdmissionId };
        await _context.AddAsync(presc);
        await _context.SaveChangesAsync();

        var subCategories = (await GetSubCategoriesWithOutSelectGroupsAndDoctorField(false))
                   .Where(w => !w.IsDrug)
                   .Where(w => w.GroupCategoryID == vm.GroupCategoryId)
                   .OrderBy(o => o.SubCategoryName).ToList();


        ViewData["SubCategoryId"] =
        new SelectList(subCategories, "Id", "SubCategoryName", 1);

        if (subCategories.Any())
        {
            ViewData["MasterServiceId"] =
            new SelectList(await _context.MasterServices.Where(w => w.SubCategoryId == subCategories.FirstOrDefault().Id)
                .Select(s => new { Id = s.Id, Name = s.ServiceName + " " + s.NationalCode }).OrderBy(o => o.Name)
                .ToListAsync(), "Id", "Name", 1);
        }

        var vm1 = new PrescriptionCreateDetailViewmodel
        {
            Id = presc.Id,
            AdmissionId = vm.AdmissionId,
            PatientId = Admission.PatientId,
            FullName = Admission.FullName,
            Details = []
        };

        return PartialView("_RenderPrescription", vm1);
    }

    [HttpPost]
    public async Task<IActionResult> CreatePrescription_old(long admissionId)
    {
        if (admissionId == 0)
            return NotFound();

        Entities.Drugstores.Prescription presc = new() { AdmissionId = admissionId };
        await _context.AddAsync(presc);
        await _context.SaveChangesAsync();

        PrescriptionFullCreateViewmodel vm = new()
        {
            Id = presc.Id,
            PrescId = presc.Id
        };

        return PartialView("_RenderPrescription", vm);
    }

    [HttpPost]
    public async Task<IActionResult> CommitPrescription_old(PrescriptionFullCreateViewmodel vm)
    {

        if (vm.AdmissionId == 0 || vm.Id == 0)
            return NotFound();

        if (vm.PrescId == 0)
        {
            Entities.Drugstores.Prescription presc = new()
            {
                AdmissionId = vm.AdmissionId
            };
            await _context.AddAsync(presc);
            await _context.SaveChangesAsync();
            vm.Id = presc.Id;
            vm.PrescId = presc.Id;
        }
        else
        {
            Entities.Drugstores.PrescriptionDetail prescDetail = new()
            {
                PrescriptionId = vm.PrescId,
                MasterServiceId = vm.MasterServiceId,
                Qty = vm.Qty
            };
            await _context.AddAsync(prescDetail);
            await _context.SaveChangesAsync();
        }

        return PartialView("_RenderPrescription", vm);
    }

    /// <summary>
    /// Lists the active service events of one admission, filtered by whether their service group is
    /// a drug group. A group with no drug flag counts as non-drug.
    /// </summary>
    private async Task<List<ServicesPerformedCount>> GetServicesPerformedListTodayVisit(int patientId, long admissionId, bool showDrug)
    {
        // The drug branch adds dosage type, drug order and display names. The other branch adds a
        // Persian date and the drug flag instead, and leaves out inpatient admissions.
        if (showDrug)
            return await _context.ServiceEvents.Where(w => w.IsActive)
            .Include(i => i.Admission).ThenInclude(t => t.Patients)
            .Where(w => w.Admission.PatientID == patientId)
            .Where(w => w.AdmissionId == admissionId)
            .Include(i => i.MasterService).ThenInclude(t => t.GroupCategory)
            .Where(w => (w.MasterService.GroupCategory.IsDrugGroup ?? false) == showDrug)
            .Include(i => i.DrugDosageType)
            .Select(s => new ServicesPerformedCount
            {
                AdmissionId = s.AdmissionId,
                ServiceEventId = s.Id,
                Qty = s.Qty,
                ServiceName = s.MasterService.ServiceName,
                DrugDosageTypeName = s.DrugDosageType.Name,
                DrugOrder = s.DrugOrder,
                DisplayServiceName = s.MasterService.DisplayServiceName,
                PersianName = s.MasterService.PersianName
            }).ToListAsync();

        return await _context.ServiceEvents.Where(w => w.IsActive)
           .Include(i => i.Admission).ThenInclude(t => t.Patients)
           .Where(w => w.Admission.PatientID == patientId)
           .Where(w => w.AdmissionId == admissionId)
           .Where(w => w.Admission.AdmissionType != AdmissionType.Inpatient)
           .Include(i => i.MasterService).ThenInclude(t => t.GroupCategory)
           .Where(w => (w.MasterService.GroupCategory.IsDrugGroup ?? false) == showDrug)
           .Select(s => new ServicesPerformedCount
           {
               AdmissionId = s.AdmissionId,
               ServiceEventId = s.Id,
               Qty = s.Qty,
               ServiceName = s.MasterService.ServiceName,
               PersianServiceDate = s.InsertDate.ConvertMiladiToShamsi(""),
               IsDrug = s.MasterService.GroupCategory.IsDrugGroup ?? false
           }).ToListAsync();
    }

    /// <summary>
    /// Builds one sub-category dropdown for each group category configured for the location. Each
    /// dropdown is stored under the key "SubCate" plus the group id, so group 7 uses "SubCate7".
    /// </summary>
    public async Task<IActionResult> Render1(int locationId)
    {
        var prescriptionSettings = await _context.PrescriptionSetting
        .Where(w => w.LocationId == locationId)
        .Include(i => i.GroupCategory)
        .Select(s => new PrescriptionSettingRenderViewmodel
        {
            GroupCategoryId = s.GroupCategoryId,
            GroupCategoryName = s.GroupCategory.GroupCategoryName,
            IsDrugGroup = s.GroupCategory.IsDrugGroup ?? false
        }).ToListAsync();

        // With no settings for the location, the partial view is rendered with no model.
        if (!prescriptionSettings.Any())
        {
            return PartialView();
        }
        var subCategories = await GetSubCategoriesWithOutSelectGroupsAndDoctorField(false);

        foreach (var item in prescriptionSettings)
        {
            // A sub-category is offered only when its drug flag equals the group's drug flag and
            // it belongs to that group.
            ViewData[$"SubCate{item.GroupCategoryId}"] =
            new SelectList(subCategories.Where(w => w.IsDrug == item.IsDrugGroup).Where(w => w.GroupCategoryID == item.GroupCategoryId),
            "Id", "SubCategoryName", 1);
        }
        return PartialView(prescriptionSettings);
    }
}
