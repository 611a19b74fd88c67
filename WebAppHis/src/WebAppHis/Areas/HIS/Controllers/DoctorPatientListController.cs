/*
 * Serves a page that lists a doctor's patients at one location. Index fills the location and
 * doctor dropdowns, scoped to the parent location stored in the session. The page then calls
 * GetData with the chosen doctor, location and search text. GetData hands these to RunDoctorQuery,
 * which runs the rpt_GetAllPatientsOfDoctorsHomeCare stored procedure through the inherited
 * RunQuery. It numbers the rows and returns them with a total as JSON.
 */
using System.ComponentModel;
using Entities.LocationsEntities;
using Microsoft.EntityFrameworkCore;
using Service.HisRepository.Interfaces;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Service.Contracts;
using Microsoft.AspNetCore.Authorization;
using Data;
using Service;
using Service.CustomServices;
using Service.HealthCareServices;
using Services.Contracts;
using ViewModels.ReportRequiermentsViewModels;
using SamanKish;
namespace WebAppHis.Areas.HIS.Controllers
{
    [Area("HIS")]
    [DisplayName("مدیریت بیماران|لیست مراجعین پزشکان")]
    public class DoctorPatientListController : BaseHisController
    {
       
        private readonly PortalDbContext _context;
        private readonly ILogger<AdmissionsController> _logger;
        private readonly IWorkTableRepository _workTable;

        public DoctorPatientListController(IApplicationUserManager userManager,
            PortalDbContext context, IInsurerRepository insurer, IDoctorsRepository doctors,
            IExpertProviderServiceRepository provider,
            IHealthCareWebServices healthCare,
            ISecurityTrimmingService security,
            ILogger<AdmissionsController> logger,
            IWorkTableRepository workTable,
            ISmsSender smsSender,
            IServiceEventRepository serviceEvent):base(userManager,
             context,  insurer,  doctors,
             provider,
             healthCare,
             security,
             logger,
             smsSender,
             serviceEvent)
        {
            
            _context = context;
            _logger = logger;
            _workTable = workTable;
        }
        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Index()
        {
            // Each route value is null if it is absent; area and controller identify the
            // table-field settings for this page.
            var area = ControllerContext.RouteData.Values["area"]?.ToString();
            var action = ControllerContext.RouteData.Values["action"]?.ToString();
            var controller = ControllerContext.RouteData.Values["controller"]?.ToString();
            // Only active child locations of this session parent appear, and drugstore wards are
            // left out.
            int plid = GetParentLocationIdFromSession();

            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(area, controller, "مراجعین هر پزشک", 0);

            var locations = await _context.Locations
                .Where(w => w.IsActive &&
                (w.LocationReceptionType != LocationReceptionType.DrugstoreWard) &&
                 (w.ParentLocationID == plid)
                 ).ToListAsync();

            ViewData["LocationId"] = new SelectList(locations, "Id", "LocationName");


            var locationIds = locations.Select(s => s.Id).ToList();

            // The join has no distinct step, so a doctor linked to two of these locations appears
            // twice in the dropdown.
            var doctors = await _context.LocationsDoctors.Where(w => locationIds.Contains(w.LocationId)).Include(i => i.Doctors)
                .Select(s => new
                {
                    Id = s.DoctorId,
                    Name = s.Doctors.LastName + " " + s.Doctors.FirstName + " : " + s.Doctors.RegisterationNo
                }).ToListAsync();

            ViewData["DoctorId"] = new SelectList(doctors, "Id", "Name");


            // The view name is given explicitly, so the action name does not select the view.
            return View("IndexPublic1");
        }
       [HttpGet]
       public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort, int doctorId, int locationId ,CancellationToken cancellationToken)
        {

            // If no doctor or location is chosen, the result is an empty JSON string and the
            // procedure is never run.
            if (doctorId == 0 || locationId == 0) return Json("");
             // Null or blank search text becomes an empty string before it is sent as the
             // @nationalCode value.
             if (string.IsNullOrWhiteSpace(search))
                search = "";
               var model = await RunDoctorQuery(doctorId, locationId, search, cancellationToken); 


          
            // The total is the count of rows the procedure returned.
            dynamic total = model.Count;


            if (limit == 0)
                limit = (int)total;


            foreach (var item in model)
            {
                // Row numbers carry on from the client's offset; with offset 20 the rows are
                // numbered 21, 22 and so on.
                item.Row = ++offset;
            }


            return Json(new { total, rows = model });
        }
        private async Task<dynamic> RunDoctorQuery(int doctorId, int locationId, string nationalCode, CancellationToken cancellationToken)
        {

           var dic=new Dictionary<string, object> { 
            { "@doctorId", doctorId }, 
            { "@locationId", locationId }, 
            { "@nationalCode", nationalCode } 
            };

            // The command text is built from the dictionary's own keys, giving "exec
            // rpt_GetAllPatientsOfDoctorsHomeCare @doctorId,@locationId,@nationalCode". The names
            // therefore match the values passed in dic.
            var dicParams=dic.Select(keyValuePair => keyValuePair.Key).ToList();
            var data = await RunQuery("exec rpt_GetAllPatientsOfDoctorsHomeCare " + string.Join(",", dicParams), dic, cancellationToken);
   
            return data;
        }
    }
}
