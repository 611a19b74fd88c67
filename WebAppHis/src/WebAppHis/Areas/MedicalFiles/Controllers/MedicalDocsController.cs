/*
 * Two MVC controllers in the MedicalFiles area present scanned patient documents.
 * MedicalDocsController sets up a table-field listing page. ScanMedicalRecordsController reads
 * admissions and patients from PortalDbContext, then reads stored image records from
 * MedicalFilesContext by national code plus location or admission. It returns those records as
 * partial views, a Stimulsoft report or a PDF download. Most actions first resolve an admission
 * and stop with NotFound, or an empty file, when none matches.
 */
using Common.Utilities;
using Data;
using Entities.MedicalFilesEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using ScanDoc;
using Service.Contracts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ViewModels;
using ViewModels.MedicalFiles;
using ViewModels.ReportRequiermentsViewModels;

namespace WebAppHis.Areas.MedicalFiles.Controllers
{
    [Area("MedicalFiles")]
    [DisplayName("مدیریت مدراک پزشکی| مدارک پزشکی")]

    public class MedicalDocsController : VELTEVEX.Controllers.BaseVELTEVEXController
    {
        private readonly MedicalFilesContext _context;

        public MedicalDocsController(IApplicationUserManager usermanager, PortalDbContext Context, MedicalFilesContext context) : base(usermanager, Context)
        {
            _context = context;
        }

        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Index()
        {
            var areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            var actionName = ControllerContext.RouteData.Values["action"]?.ToString();
            var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
            // The whole table-field model travels through ViewBag rather than as the view's model,
            // and the named view IndexPublic1 is rendered instead of the default Index view.
            var vm = new TableFieldsViewModel(areaName, controllerName, typeof(MedicalFile).GetClassDescription(), 0, "", "", "Create", "");
            vm.FieldObject = new ScannedMedicalFilesViewmodel();
            ViewBag.TableFieldsViewModel = vm;

            return View("IndexPublic1");
        }

        public IActionResult Create()
        {
            return View();
        }
    }

    [Area("MedicalFiles")]

    [DisplayName("مدیریت مدراک پزشکی| مدارک پزشکی")]
    public class ScanMedicalRecordsController : VELTEVEX.Controllers.BaseVELTEVEXController
    {
        private readonly PortalDbContext _Context;
        private readonly MedicalFilesContext _mdContext;

        public ScanMedicalRecordsController(IApplicationUserManager usermanager, PortalDbContext Context, MedicalFilesContext mdContext) : base(usermanager, Context)
        {
            _mdContext = mdContext;
            _Context = Context;
        }

        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public IActionResult Index()
        {
            return View();
        }
        [HttpGet]
        [DisplayName("اسکن مدارک")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> CreateScannedRecordFromAdmission(long admissionId, int locationId)
        {

            // Only a zero admission id is rejected up front; locationId is not checked here and
            // simply has to match the admission's LocationID in the query below.
            if (admissionId == 0)
                return NotFound();

            // Patients must be included because the view model reads national code and names from
            // it. Requiring both id and location means an existing admission requested under
            // another location still yields NotFound.
            var model = await _Context.Admissions.Include(i => i.Patients)
                    .FirstOrDefaultAsync(w => w.Id == admissionId && w.LocationID == locationId);


            if (model == null)
                return NotFound();

            // FullName puts the last name first, joined by " - ". GetScannedReport instead builds
            // "first last" with a space.
            var vm = new ScannedMedicalFilesViewmodel()
            {
                AdmissionID = model.Id,
                NationalCode =model.Patients.NationalCode,
                FullName =model.Patients.LastName + " - " + model.Patients.FirstName,
                LocationID = model.LocationID,
                PatientID= model.PatientID

            };



            return PartialView("_CreateFromAdmission", vm);
        }

        public async Task<IActionResult> CreateScannedRecordFromAdmissionx(ScannedMedicalFilesViewmodel vm)
        {
            if (vm.AdmissionID == 0 || vm.LocationID==0 )
                return NotFound();

            var model = await _Context.Admissions
                    .FirstOrDefaultAsync(w => w.Id == vm.AdmissionID && w.LocationID == vm.LocationID);


            if (model == null)
                return NotFound();





            return View();
        }

        [HttpGet]
        [DisplayName("چاپ / خروجی از اسناد")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<bool> IsValidPatient(int id, long admissionId)
        {

            // True only when an admission with this id belongs to this patient id; the bool is
            // written straight to the response.
            var model = await _Context.Admissions.AnyAsync(f => f.PatientID == id && f.Id == admissionId);
            return model;
        }
        [HttpGet]
        [DisplayName("نمایش مدارک")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> ShowScannedDocuments(long admissionId,int locationId,string nationalCode)
        {
            // This lookup matches on location and national code, not on admissionId. It acts only
            // as a gate: NotFound when the patient has no admission at that location.
            var admission = await _Context.Admissions.Include(i => i.Patients)
                .FirstOrDefaultAsync(f => f.LocationID == locationId && f.Patients.NationalCode == nationalCode);
            if (admission == null)
                return NotFound();
            // Only active records for this admission and national code are returned, ordered by Id
            // so pages come back in storage order. Images are converted to Base64 for the partial
            // view, and a null AdmissionId becomes 0.
            var doc = await _mdContext.MedicalFiles.Where(w => w.AdmissionId == admissionId && w.NationalCode == nationalCode)
                .Where(w => w.IsActive)
                .OrderBy(o => o.Id)
                .Select(s => new ScannedDoc
                {
                    NationalCode = s.NationalCode,
                    AdmissionId = s.AdmissionId ?? 0,
                    Image = s.Image.ToBase64(),
                    StdDev = s.StdDev,

                }).ToListAsync();

            return PartialView("ShowDocs", doc);
        }

        public async Task<IActionResult> GetScannedReport(long id, string nationalCode)
        {

            // Projects the admission straight into the report row shape; the parent location's
            // name is reached through Locations.Parent.
            var admit = await _Context.Admissions
                .Include(i => i.Patients)
                .AsNoTracking()
                .Where(w => w.Id == id)
                .Include(i => i.Locations).Select(s => new PrintScannedDocs
                {
                    NationalCode = s.Patients.NationalCode,
                    ParentLocationName = s.Locations.Parent.LocationName,
                    LocationName = s.Locations.LocationName,
                    AdmissionId = s.Id,
                    LocationId = s.LocationID,
                    FullName = s.Patients.FirstName + " " + s.Patients.LastName,
                }).FirstOrDefaultAsync();
            if (admit == null)
                return NotFound();



            // Selects every record for this national code at the admission's location, across all
            // of its admissions, in Id order. Each row repeats the admission header fields, so the
            // report's single data source carries both header and image.
            var images = await _mdContext.MedicalFiles
                .Where(w => w.LocationId == admit.LocationId)
                .Where(w => w.NationalCode == admit.NationalCode)
                .OrderBy(o => o.Id)
                .Select(s => new PrintScannedDocs
                {
                    Images = s.Image,
                    NationalCode = admit.NationalCode,
                    FullName = admit.FullName,
                    LocationName = admit.LocationName,
                    LocationId = admit.LocationId,
                    ParentLocationId = admit.ParentLocationId,
                    ParentLocationName = admit.ParentLocationName,
                    AdmissionId = admit.AdmissionId
                }).ToListAsync();


            Stimulsoft.Report.StiReport report = new Stimulsoft.Report.StiReport();
            string reporthpath;
            // The path is relative to the content root and resolved by MapPath, so the template
            // file must be deployed under wwwroot.
            reporthpath = "wwwroot/Reports/GeneralReports/MedicalDoc/ScannedDocs2.mrt";

            report.Load(Stimulsoft.Report.Mvc.StiNetCoreHelper.MapPath(this, reporthpath));


            #region fill Data
            // The name "dt" must match the data source name the .mrt template expects, or the
            // report renders without rows.
            report.RegData("dt", images);
            #endregion fill Data
            report.CacheAllData = true;
            // Clears any "sessionReport" entry left in session before the new report is handed to
            // the viewer.
            HttpContext.Session.Remove("sessionReport");

            return await Stimulsoft.Report.Mvc.StiNetCoreViewer.GetReportResultAsync(this, report);
        }

        public async Task<IActionResult> ViewerEvent()
        {
            // The Stimulsoft viewer sends its follow-up requests here, such as paging and exports,
            // so this action must stay routable alongside GetScannedReport.
            return await Stimulsoft.Report.Mvc.StiNetCoreViewer.ViewerEventResultAsync(this);
        }

        public IActionResult PrintScanndedDocuments()
        {
            return PartialView("PrintScanndedDocuments");
        }

        [Authorize]
        public async Task<IActionResult> CreatePDF(long id)
        {
            // Same admission lookup as GetScannedReport, but into ScannedDoc and without FullName.
            var admit = await _Context.Admissions
            .Include(i => i.Patients)
            .AsNoTracking()
            .Where(w => w.Id == id)
            .Include(i => i.Locations).Select(s => new ScannedDoc
            {
                NationalCode = s.Patients.NationalCode,
                ParentLocationName = s.Locations.Parent.LocationName,
                LocationName = s.Locations.LocationName,
                AdmissionId = s.Id,
                LocationId = s.LocationID,
            }).FirstOrDefaultAsync();
            // A missing admission yields an empty stream with an empty content type rather than
            // NotFound.
            if (admit == null)
                return File(Stream.Null, "");



            var images = await _mdContext.MedicalFiles
                .Where(w => w.LocationId == admit.LocationId)
                .Where(w => w.NationalCode == admit.NationalCode)
                .OrderBy(o => o.Id)
                .Select(s => new ScannedDoc
                {
                    Images = s.Image,
                    NationalCode = admit.NationalCode,
                    LocationName = admit.LocationName,
                    LocationId = admit.LocationId,
                    ParentLocationId = admit.ParentLocationId,
                    ParentLocationName = admit.ParentLocationName,
                    AdmissionId = admit.AdmissionId
                }).ToListAsync();


            // No matching images gives NotFound, so ImageToPDF is only called with at least one
            // row.
            if (images.Any())
            {

                MemoryStream memoryStream = ImageToPDFPrint.ImageToPDF(images, 600);

                // The download name is the national code, an underscore, today's date converted to
                // the Shamsi calendar as yyyy-MM-dd, then ".pdf".
                return File(memoryStream.ToArray(), "application/pdf",
                    admit.NationalCode + "_" + DateTime.Now.ConvertMiladiToShamsi("yyyy-MM-dd")+ ".pdf");
            }
            return NotFound();
        }

        /// <summary>
        /// Row shape shared by the admission header query and the image query in GetScannedReport.
        /// Images holds the raw bytes of a single scan per row.
        /// </summary>
        public class PrintScannedDocs
        {
            public long AdmissionId { get; set; }
            public string NationalCode { get; set; }
            public string FullName { get; set; }
            public int LocationId { get; set; }
            public string LocationName { get; set; }
            public int ParentLocationId { get; set; }
            public string ParentLocationName { get; set; }
            public byte[] Images { get; set; }
        }
    }
}
