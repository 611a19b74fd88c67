/*
 * Serves the admin dashboard page: the constructor takes a work-table repository along with the
 * user manager and database context it passes to the base controller, and Index records a
 * page-history entry through that repository before rendering the default view.
 */
using System.Threading.Tasks;
using Common.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Data;
using WebAppHis.TagHelpers;
using System.ComponentModel;
using Service.Contracts;
using Entities.LocationsEntities;
using Service.CustomServices;

namespace WebAppHis.Areas.Admin.Controllers
{
    [Area("Admin")]
    [DisplayName("مدیریت سامانه|میزکار Admin")]
    [BreadCrumb(Title = "میزکار Admin", UseDefaultRouteUrl = true, Order = 0, IgnoreAjaxRequests = true)]
    public class DashboardController : BaseAdminController
    {
        private readonly IWorkTableRepository _workTable;
        public DashboardController(IApplicationUserManager userManager, PortalDbContext context, IWorkTableRepository workTable) : base(userManager, context)
        {
            _workTable = workTable;
            this._workTable.CheckArgumentIsNull(nameof(_workTable));
        }

        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        [BreadCrumb(Title = "Main index", Order = 1, IgnoreAjaxRequests = true)]
        public async Task<IActionResult> Index()
        {
            // The null-conditional operator makes a null route value give a null string instead of
            // throwing, so each of these three names may be null.
            string? areaName = this.ControllerContext.RouteData.Values["area"]?.ToString();
            string? actionName = this.ControllerContext.RouteData.Values["action"]?.ToString();
            string? controllerName = this.ControllerContext.RouteData.Values["controller"]?.ToString();
            // The history entry is labelled with the class description of DashboardReportCategory
            // and carries the area, controller and action names read above.
            bool work = await _workTable.CreateUserPageHistory(typeof(DashboardReportCategory).GetClassDescription(), areaName, controllerName, actionName);
            return View();
        }

    }
}
