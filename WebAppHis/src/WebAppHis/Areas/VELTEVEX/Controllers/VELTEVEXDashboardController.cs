/*
 * Builds the VELTEVEX dashboard page from the ReportsData table, turning stored report rows into
 * one chart series for each procedure. Index reads every row into memory and does the grouping and
 * filtering there. It serializes each series to JSON for the view and stores the newest insert
 * date as a Shamsi date string.
 */
using Common.Utilities;
using Data;
using Entities.ReportsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using System.ComponentModel;
namespace WebAppHis.Areas.VELTEVEX.Controllers
{
    [Area("VELTEVEX")]
    [DisplayName("سامانه مدیریت |داشبورد کلی ")]

    public class VELTEVEXDashboardController : BaseVELTEVEXController
    {
        private readonly PortalDbContext _Context;
        public VELTEVEXDashboardController(

            PortalDbContext Context,
            IApplicationUserManager usermanager) : base(usermanager, Context)
        {
            _Context = Context;

        }
        /// <summary>
        /// Renders the Index view with no model and without the permission policy placed on Index.
        /// </summary>
        public IActionResult Indexed()
        {
            return View("Index");
        }
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Index()
        {
            List<ReportsData> reportdata = await _Context.ReportsData.ToListAsync();
            var model = from item in reportdata
                        group item by item.ProcedureID into g
                        select g;
            var vm=new List<ViewModels.ReportRequiermentsViewModels.ReportIndexedViewModel>();
            foreach (var item in model)
            {
                // Each group's first row fixes the report and location, so rows of that procedure
                // with another ReportID or LocationID are left out. For example, if procedure 5's
                // first row has report 1 and location 2, its chart holds only rows matching 5, 1
                // and 2.
                int procedureid = item.First().ProcedureID;
                int reportid=item.First().ReportID;    
                int locationid=item.First().LocationID; 
                // Points are sorted by name text, not by insert order.
                var data = reportdata.Where(w=>w.ProcedureID==procedureid && w.ReportID==reportid && w.LocationID==locationid).Select(s => new ViewModels.ReportRequiermentsViewModels.ReportChart() { name = s.name, y = s.y }).OrderBy(o=>o.name).ToList();
                ViewModels.ReportRequiermentsViewModels.ReportIndexedViewModel rs = new()
                {
                    ReportID = item.First().ProcedureID,
                    LocationID = item.First().LocationID,
                    ReportName = item.First().ReportName,
                    LocationName = item.First().LocationName,
                    ReportResult = data.JsonUtf8(),
                    SeriesName= item.First().LocationName +" " + item.First().ReportName
                };
                vm.Add(rs);
            }

            // With no rows the grouping is empty, and LastUpdateData is left unset.
            if (model.Any())
            { ViewBag.LastUpdateData = reportdata.OrderByDescending(o=>o.InsertDate).FirstOrDefault().InsertDate.ConvertMiladiToShamsi("yyyy/MM/dd"); }
            return View(vm);
        }
    }
}
