/*
 * Serves today's admissions for a table page and a chart on the same page. Index builds the table
 * settings, calls GetChart for a JSON string of today's active admissions counted per parent
 * location, and returns the shared view. The table then calls GetData for paged rows. GetData
 * filters today's admissions by a search term across patient name, national code and insurance
 * numbers. It returns the page together with a total count, so the table can page through the
 * results.
 */
using Common.Utilities;
using Data;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ViewModels.HIS;
using WebAppHis.Areas.VELTEVEX.Controllers;

namespace WebAppHis.Areas.Fava.Controllers
{
    [Area("Fava")]
    [DisplayName("مدیریت فناوری اطلاعات|پذیرش های امروز ")]
    public class AdmissionListController : BaseVELTEVEXController
    {
        /// <summary>
        /// Database context shared with the base controller; every query here reads the Admissions
        /// set.
        /// </summary>
        private readonly PortalDbContext _context;

        public AdmissionListController(IApplicationUserManager usermanager, PortalDbContext context, IWebHostEnvironment env)
            : base(usermanager, context)
        {
            _context = context;
        }


        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Index(LocationReceptionType receptionType)
        {
            var areaName = this.ControllerContext.RouteData.Values["area"]?.ToString();
            var actionName = this.ControllerContext.RouteData.Values["action"]?.ToString();
            var controllerName = this.ControllerContext.RouteData.Values["controller"]?.ToString();

            // The title, area and controller name feed the shared table view; "Index" is passed as
            // the action the table belongs to.
            ViewBag.TableFieldsViewModel = new ViewModels.ReportRequiermentsViewModels.TableFieldsViewModel(areaName, controllerName, "پذیرشهای امروز", 0, "", "", "Index", "");
            // The chart JSON is computed on the server and handed to the view, rather than fetched
            // by a second request.
            ViewBag.ChartData = await GetChart();

            return View("IndexPublic1");
        }


        /// <summary>
        /// Flat shape that GetChart loads from the database before grouping, so the grouping runs
        /// in memory.
        /// </summary>
        private class ChartData
        {
            public long AdmissionId { get; set; }
            public string LocationName { get; set; }
        }

        /// <summary>
        /// get data for report page
        /// </summary>
        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort)
        {
            var list = new List<AdmissionListViewModel>();

            // DateTime.Today is midnight of the server's local date, so only admissions inserted
            // since then are included.
            var model = _context.Admissions.Where(w => w.InsertDate >= DateTime.Today);
            // This count covers all of today's admissions; it is replaced below only when a search
            // term is present.
            int total = await model.CountAsync();

            if (string.IsNullOrWhiteSpace(search))
                search = "";
            else
                search = search.CleanString();

            // Rows come back newest first. Locations is built as "parent - location:id", for
            // example "Surgery - Ward 2:12", and FullName as "last - first".
            list = await model.Include(i => i.Locations).Include(i => i.Patients).Where(w => w.Patients.FirstName.Contains(search) || w.Patients.LastName.Contains(search) || w.InsuranceNo.Contains(search) || w.InsuranceSerialNo.Contains(search) || w.Patients.NationalCode.Contains(search))
                .OrderByDescending(o => o.InsertDate)
                .Skip(offset)
                .Take(limit)
                .AsNoTracking()
                .Select(s => new AdmissionListViewModel
                {
                    AdmissionID = s.Id,
                    DateIn = s.DateIn,
                    FullName = s.Patients.LastName + " - " + s.Patients.FirstName,
                    LocationId = s.LocationID,
                    DoctorId = s.DoctorID,
                    NationalCode = s.Patients.NationalCode,
                    PatientId = s.PatientID,
                    InsertBy = s.InsertBy,
                    InsertDate = s.InsertDate,
                    PersianDateIn = s.DateIn.ConvertMiladiToShamsi("yyyy/MM/dd"),
                    Locations = s.Locations.Parent.LocationName + " - " + s.Locations.LocationName + ":" + s.LocationID,
                    IsCleared = false
                }).ToListAsync();

            foreach (var item in list)
            {
                // Row numbers continue from the page offset, so with offset 20 the rows are
                // numbered 21, 22 and so on.
                item.Row = ++offset;
            }//for sequential

            // The count is rerun with the same five conditions as the row query, so the total
            // matches the filtered rows.
            if (search != "")
                total = await model.Where(w => w.Patients.FirstName.Contains(search) || w.Patients.LastName.Contains(search) || w.InsuranceNo.Contains(search) || w.InsuranceSerialNo.Contains(search) || w.Patients.NationalCode.Contains(search)).CountAsync();

            // The table expects exactly the properties total and rows.
            return Json(new
            {
                total,
                rows = list
            });
        }

        public async Task<string> GetChart()
        {

            // Only admissions inserted today that are still active are counted, and each is
            // labelled with the name of its location's parent.
            var model = await _context.Admissions
                .Include(i => i.Locations)
                .Where(w => w.InsertDate >= DateTime.Today && w.IsActive == true)
                .Select(s => new ChartData
                {
                    AdmissionId = s.Id,
                    LocationName = s.Locations.Parent.LocationName
                }).ToListAsync();

            // Grouping by parent name gives one entry per name. For example, three admissions
            // under one parent and one under another give counts of 3 and 1. FirstOrDefault
            // returns the group's key again, since every item in a group shares it.
            var result = model.GroupBy(g => g.LocationName).Select(s => new
            {
                Count = s.Count(),
                LocationName = s.FirstOrDefault()?.LocationName
            }).ToList();

            return result.JsonUtf8();
        }


    }
}
