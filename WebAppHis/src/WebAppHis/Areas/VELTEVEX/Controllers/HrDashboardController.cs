/*
 * Renders the human-resources dashboard for the session's parent location through the shared
 * IndexPublic1 view, with a location dropdown limited to locations that have Office-category
 * reports defined.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Common.Utilities;
using Data;
using Entities.ReportsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Service.Contracts;
using Services.Contracts;
using ViewModels.ReportRequiermentsViewModels;
using ViewModels.VELTEVEX;

namespace WebAppHis.Areas.VELTEVEX.Controllers
{
    [Area("VELTEVEX")]
    [DisplayName("سامانه مدیریت |داشبورد منابع انسانی ")]

    public class HrDashboardController : BaseVELTEVEXController
    {
        #region ctor
        private readonly PortalDbContext _context;
        private readonly IApplicationUserManager _userManager;
        private readonly ISecurityTrimmingService _security;

        /// <summary>
        /// Only the user manager is null-checked. The context and the security service are stored
        /// as given, and the context is also passed to the base controller.
        /// </summary>
        public HrDashboardController(PortalDbContext context, IApplicationUserManager userManager, ISecurityTrimmingService security) : base(userManager, context)
        {
            _context = context;
            _userManager = userManager;
            _userManager.CheckArgumentIsNull(nameof(_userManager));
            _security = security;

        }
        #endregion

        [HttpGet]
        [DisplayName("مشاهده")]

        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Index()
        {
            string areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            string actionName = ControllerContext.RouteData.Values["action"]?.ToString();
            string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
            int plid = GetParentLocationIdFromSession();
            string plName = GetParentLocationNameFromSession();
            // The dropdown is built from GetLocationHasDefineReport for the Office category,
            // sorted by name, with Id as the value and LocationName as the text.
            var locationId = await GetLocationHasDefineReport(ReportCategoryType.Office);

            ViewBag.LocationId = new SelectList(locationId.OrderBy(o => o.LocationName), "Id", "LocationName");
            // Unlike DepositsController.Index, a zero parent location from session is not answered
            // with 404 but is passed straight into the view model, which uses the _MainView
            // argument and the HR subtitle.
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, "داشبورد منابع انسانی ", plid, "", "منابع انسانی", "_MainView", ""); return View("IndexPublic1");
        }


    }
}
