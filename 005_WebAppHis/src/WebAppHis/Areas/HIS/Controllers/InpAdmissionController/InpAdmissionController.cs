using AutoMapper;
using AutoMapper.Execution;
using Common;
using Entities.Global;
using Entities.Hospital;
using Entities.Sader;
using Entities.SkinCare;
using Intranet.DTO.HIS;
using Intranet.DTO.HIS.RequestDTO;
using Intranet.DTO.HIS.ResponseDTO;
using Intranet.Security;
using Intranet.Security.Attribute;
using Intranet.UserConfigs.Model;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Caching.Memory;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Parbad;
using Parbad.Builder;
using Parbad.Gateway.Sep;
using Service;
using Service.Global;
using Service.LIS;
using Service.MAS;
using Service.MRIS;
using Service.RIS;
using Service.SKT;
using Stimulsoft.Report;
using System;
using System.Collections.Concurrent;
using System.IO.Packaging;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Claims;
using System.Threading.Tasks;
using System.Transactions;


using ViewModels.HIS;
using ViewModels.SKT;
using WebAppHis.Areas.HIS.Controllers.InpAdmissionController.Model;
using WebAppHis.Areas.HIS.Controllers.RCM.EmergencyController;
using WebAppHis.Areas.HIS.Controllers.RCM.EmergencyController.Model;
using WebAppHis.Attribute;
using WebAppHis.Controllers.StorageController.Model;
using WebAppHis.Controllers.WorkQueue;
using WebAppHis.Helper;
using WebAppHis.Hubs;
using WebAppHis.Hubs.SignalR.RCM;
using WebAppHis.Shared.Models;

namespace WebAppHis.Areas.HIS.Controllers.InpAdmissionController
{
    [Area(Common.ConstHis.AreaName)]
    public partial class InpAdmissionController : BaseController
    {
        private readonly UserConfigClient _userConfig;
        private readonly IParbadGateway _parbadGateway;
        private readonly IMemoryCache _memoryCache;

        private readonly IPatientService _patientService;

        #region Index

        [Permissions(Config.EquipmentsModeType.Readable,
            BitwiseRulesHelper.HIS_INPATIENT_Read)]
        public async Task<IActionResult> Index(bool? ArchiveId)
        {
            // Default to false so the view always receives a value, even when the role check below
            // does not match.
            ViewBag.IsReceptionist = false;

            ViewBag.IsValidGetIndicators = User.IsInRole("SuperAdmin|Manager");

            // The receptionist view applies only to users who are not also in the
            // "SuperAdmin|Manager" role checked above.
            if (User.IsInRole("Receptionist") && !User.IsInRole("SuperAdmin|Manager"))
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
            // The location id comes straight from the query string; when it is missing, model
            // binding supplies 0.
            var data = _inpAdmissionService.LoadIndicatorValues(LocationId);

            // Reply in the paged-table shape. Draw echoes the request's "draw" query value, or
            // null when absent. The record counts are fixed at 1 whatever the data holds.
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
