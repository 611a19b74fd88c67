/*
 * Invoicing screens for the admission invoice controller, all scoped to the parent location kept
 * in the session. IndexPublic1 fills the insurer, location and admission-user lists and records
 * the visit in the user's page history. It then renders the shared table page titled for
 * invoicing. OpenMultipleAdmissionsAccountStatus prepares the bulk re-open form with the current
 * Persian month and the same kinds of lists.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel;
using Data;
using Service.Contracts;
using Microsoft.AspNetCore.Authorization;
using System.Security.Claims;
using Common.Utilities;
using Entities.HIS;
using ViewModels.HIS;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using Microsoft.Extensions.Primitives;
using System.Linq.Expressions;
using Entities.LocationsEntities;
using Service;
using Entities.Person;
using Stimulsoft.Report;
using ViewModels.ReportRequiermentsViewModels;
using WebAppHis.Areas.VELTEVEX.Controllers;

namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class AdmissionInvoiceController : BaseVELTEVEXController
    {






        public async Task<IActionResult> IndexPublic1()
        {

            var plid = GetParentLocationIdFromSession();

            // Without a location in the session there is nothing to invoice, so the page answers
            // 404.
            if (plid == 0) return NotFound();

            var insurances = await _insurer.GetListInsurerListOfCurrentLocation(GetParentLocationIdFromSession(), default);

            // Only Primary or Both insurers are offered, the same rule as the bulk close form.
            ViewData["InsurerID"] = new SelectList(insurances.Where(w=>w.InsurerType==InsurerType.Primary || w.InsurerType==InsurerType.Both), "Id", "InsurerName");


            // Radiology locations are left out here, whereas the bulk close form leaves out home
            // treatment instead.
            var locations = await _context.Locations.Where(w => w.IsActive == true && w.LocationReceptionType != LocationReceptionType.Radiology && w.ParentLocationID == plid).ToListAsync();

            ViewData["LocationID"] = new SelectList(locations, "Id", "LocationName");




            var locationIds = locations.Select(s => s.Id).ToList();

            // The users who made admissions at these locations are looked up with the
            // "InpAdmission" argument.
            var admissionUsers = await AdmissionUsers(locationIds, "Admissions", "InpAdmission");

           // When no such users exist the key is never set, so the view must cope with
           // AdmissionUsers being missing.
           if(admissionUsers.Any()) ViewData["AdmissionUsers"] = new SelectList(admissionUsers, "PersonId", "FullName");

            var areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            var actionName = ControllerContext.RouteData.Values["action"]?.ToString();
            var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();

            // The visit is recorded under the invoicing title together with the area, controller
            // and action from the route.
            var page = await _workTable.CreateUserPageHistory("صورتحساب", areaName, controllerName, actionName);


            // The table model carries the route names and the location, so the shared table view
            // knows its data source and which partial to use.
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, "صدور صورتحساب",plid,"","", "_Table", "");



            return View("IndexPublic1");
        }

        [HttpGet]
        [DisplayName("(بستن حساب)صورتحساب بیماران بستری")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> OpenMultipleAdmissionsAccountStatus()
        {
            var accstatus = new CloseMultipleAdmissionAccountStatusViewmodel()
            {
                 InsuranceSectionMonthEnum = DateTimeExtensions.GetPersianThisMonthEnum()
            };

            var plid = GetParentLocationIdFromSession();

            var insurances = await _insurer.GetListInsurerListOfCurrentLocation(GetParentLocationIdFromSession(), default);
            ViewData["InsurerID"] = new SelectList(insurances.Where(w=>w.InsurerType==InsurerType.Primary || w.InsurerType==InsurerType.Both), "Id", "InsurerName");



            var locations=await _context.Locations.Where(w => w.IsActive == true && w.LocationReceptionType != LocationReceptionType.Radiology && w.ParentLocationID == plid).ToListAsync();

            // The key here is "LocationId", unlike "LocationID" on the other pages, so the open
            // partial must read it under this exact name.
            ViewData["LocationId"] = new SelectList(locations, "Id", "LocationName");
            return PartialView("_OpenMultipleAdmissionsAccountStatus", accstatus);
        }

      

       

      

        
    }
}
