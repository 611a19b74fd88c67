/*
 * Renders a view with role-based flags and returns indicator values for a location as JSON. Index
 * sets ViewBag flags from the user's roles. LoadIndicatorValues passes the location id to the
 * admission service and wraps the result with the request's draw value and fixed record counts.
 */
using AutoMapper;
using AutoMapper.Execution;
using Common;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Caching.Memory;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Service;
using Stimulsoft.Report;
using System;
using System.ComponentModel;
using System.Collections.Concurrent;
using System.IO.Packaging;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Claims;
using System.Threading.Tasks;
using System.Transactions;


using ViewModels.HIS;

namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class InpAdmissionController : BaseHisController
    {
        private readonly IMemoryCache _memoryCache;
        /// <summary>
        /// Resolved from the current request's services on each access, so it works only while an
        /// HttpContext exists.
        /// </summary>
        private Service.HisRepository.Interfaces.IInpAdmissionService _inpAdmissionService =>
            HttpContext.RequestServices.GetRequiredService<Service.HisRepository.Interfaces.IInpAdmissionService>();

        #region Index

        [DisplayName("داشبورد بستری")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Index(bool? ArchiveId)
        {
            // Set first so the view always receives a defined value, even when the receptionist
            // check below fails.
            ViewBag.IsReceptionist = false;

            ViewBag.IsValidGetIndicators = User.IsInRole("SuperAdmin") || User.IsInRole("Manager");

            // The receptionist view applies only to users who are not also in the
            // "SuperAdmin" or "Manager" role checked above.
            if (User.IsInRole("Receptionist") && !User.IsInRole("SuperAdmin") && !User.IsInRole("Manager"))
            {
                ViewBag.IsReceptionist = true;
            }

            return View();
        }

        #endregion


        #region LoadIndicatorValues

        [HttpGet]
        public IActionResult LoadIndicatorValues(int LocationId)
        {
            var data = _inpAdmissionService.LoadIndicatorValues(LocationId);

            // Both record counts are fixed at 1 whatever the data holds, and Draw is null when the
            // query has no draw value.
            var result = new
            {
                Data = data,
                Draw = Request.Query["draw"].FirstOrDefault(),
                RecordsFiltered = 1,
                RecordsTotal = 1,
            };

            return Ok(result);
        }

        #endregion
    }
}
