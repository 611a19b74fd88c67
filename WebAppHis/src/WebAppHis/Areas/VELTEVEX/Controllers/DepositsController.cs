/*
 * Keeps a ledger of deposits and payments for each location. Index and IndexList host a table
 * view, GetData feeds that table page by page as JSON, Render and CreateOrUpdate show and save a
 * single record, and UploadExcelFile imports many records from a sheet. Most actions that read or
 * write records first look up the requested location in GetPermitListLocationsAsync and return
 * NotFound, or null instead of JSON, when it is not listed. Payments are stored as negative
 * amounts by both the form and the import, and Render shows the absolute value again. All reads
 * and writes go through the injected PortalDbContext, which is also handed to the base controller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using Common.Attributes;
using Common.Utilities;
using Data;
using Entities.VELTEVEXDashboard;
using Entities.ReportsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using Services.Contracts;
using Stimulsoft.Report.Mvc;
using ViewModels.ReportRequiermentsViewModels;
using Microsoft.Extensions.Configuration;
using Microsoft.AspNetCore.Hosting;
using MiniExcelLibs;

namespace WebAppHis.Areas.VELTEVEX.Controllers
{
    [Area("VELTEVEX")]
    [DisplayName("سامانه مدیریت |ثبت دریافت و پرداخت با شرکت ")]

    public class DepositsController : BaseVELTEVEXController
    {
        #region ctor

        private readonly PortalDbContext _Context;
        private readonly IApplicationUserManager _userManager;
        private readonly IWebHostEnvironment _env;
        private readonly Microsoft.Extensions.Logging.ILogger<DepositsController> _logger;

        /// <summary>
        /// The context, the user manager and the environment are checked with CheckArgumentIsNull.
        /// The logger is stored as given.
        /// </summary>
        public DepositsController(PortalDbContext Context, IApplicationUserManager userManager, IWebHostEnvironment env, Microsoft.Extensions.Logging.ILogger<DepositsController> logger) : base(userManager, Context)
        {
            _Context = Context;
            _Context.CheckArgumentIsNull(nameof(_Context));
            _userManager = userManager;
            _userManager.CheckArgumentIsNull(nameof(_userManager));
            this._env = env;
            this._env.CheckArgumentIsNull(nameof(this._env));
            _logger = logger;
        }

        #endregion

        #region Actions

        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public IActionResult Index()
        {

            // A session location of 0 means no parent location has been chosen, so the page is not
            // shown.
            int parentlocationid = GetParentLocationIdFromSession();
            if (parentlocationid == 0)
                return NotFound();
            string areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            string actionName = ControllerContext.RouteData.Values["action"]?.ToString();
            string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
            // The shared IndexPublic1 view builds its table from this model: area, controller,
            // title and location. The location name is left empty here, whereas IndexList fills it
            // in.
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, "اسناد دریافت و پرداخت", parentlocationid, "", "", "_Table", "");
            return View("IndexPublic1");
        }

        public async Task<IActionResult> IndexList(int id)
        {
            if (id == 0)
                return NotFound();
            // IndexList takes the location from the route id rather than the session, and takes
            // its display name from the same permitted list.
            var validlocation = await GetPermitListLocationsAsync(null);
            if (!validlocation.Any(w => w.Id == id))
                return NotFound();
            string areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            string actionName = ControllerContext.RouteData.Values["action"]?.ToString();
            string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, "اسناد دریافت و پرداخت", id, validlocation.Where(w => w.Id == id).First().LocationName, "", "_Table", "");
            return View("IndexPublic1");
        }

        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort, int locationid)
        {
            // A missing or unpermitted location returns null instead of a JSON body.
            if (locationid == 0)
            {

                return null;
            }
            var validlocation = await GetPermitListLocationsAsync();
            if (!validlocation.Any(w => w.Id == locationid))
                return null;
            // The total counts every deposit of the location and is not narrowed by search. It is
            // the table's row count, and it is also the page size when limit is 0, so that case
            // returns all rows.
            int total = await _Context.Deposits.Where(w => w.LocationID == locationid).CountAsync();

            if (string.IsNullOrWhiteSpace(search))
                search = "";
            if (limit == 0)
                limit = total;

            List<DepositViewmodel> deposit = null;
            // The sort label for the amount column orders by Amounts, ascending only when order is
            // exactly "asc". Any other sort falls back to newest InsertDate first. Example: the
            // amount label with order "desc" passes "Amounts desc".
            if (sort == "مبلغ")
            {
                if (order == "asc")
                    deposit = await GetPaginateDepositsAsync(offset, limit, "Amounts", search, locationid);
                else
                    deposit = await GetPaginateDepositsAsync(offset, limit, "Amounts desc", search, locationid);
            }
            else
                deposit = await GetPaginateDepositsAsync(offset, limit, "InsertDate desc", search, locationid);

            var tm = new { total, rows = deposit };
            return Json(new { total, rows = deposit });

        }

        private async Task<List<DepositViewmodel>> GetPaginateDepositsAsync(int offset, int limit, string orderBy, string searchText, int locationid = 0)
        {


            // Both the passed location and the session location must be non-zero, even though the
            // query filters only on the passed one.
            if (locationid == 0 || GetParentLocationIdFromSession() == 0)
            {
                return null;
            }
            // OrderBy takes the column text and parses it through System.Linq.Dynamic.Core. It
            // runs before Skip and Take so each page is cut from the ordered set. A null
            // LocationID is shown as 1, and the date is formatted as Shamsi yyyy/MM/dd.
            var list = await _Context.Deposits.Include(l => l.Locations)
                .Where(t => t.LocationID == locationid)
                .OrderBy(orderBy)
                .Skip(offset).Take(limit)
                .AsNoTracking()
                .Select(s => new DepositViewmodel()
                {

                    LocationID = s.LocationID ?? 1,
                    LocationName = s.Locations.LocationName,
                    Amounts = s.Amounts,
                    PersianDepositDate = s.DepositDate.ConvertMiladiToShamsi("yyyy/MM/dd"),
                    DepositTypes = s.DepositTypes,
                    DepositID = s.DepositID,


                })
                .ToListAsync();
            // Rows are numbered on from the offset, and offset is reused as the running counter.
            // Example: offset 20 gives rows 21, 22, 23 and so on.
            foreach (var x in list)
            {
                var row = offset + 1;
                offset = row;
                x.Row = row;
            }
            return list;



        }

        [HttpGet]
        [DisplayName("درج و ویرایش")]

        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Render(int id)
        {
            // The location comes from the session, so a record is loaded only if it belongs to
            // that location. A new record starts from DepositViewmodel(locationid).
            var locationid = GetParentLocationIdFromSession();
            var validlocation = await GetPermitListLocationsAsync();
            if (!validlocation.Any(w => w.Id == locationid))
                return NotFound();
            var vm = new DepositViewmodel(locationid);

            if (id > 0)
            {
                // Filtering on both location and id keeps a record of another location from
                // loading even when the id exists.
                var model = await _Context.
                    Deposits.Include(i => i.Locations).
                    Where(w => w.LocationID == locationid && w.DepositID == id).
                    FirstOrDefaultAsync();
                if (model != null)
                {
                    // Math.Abs undoes the negative sign stored for payments, and DepositTypes
                    // carries the kind back to the form.
                    vm = new DepositViewmodel()
                    {
                        DepositID = model.DepositID,
                        LocationID = model.LocationID ?? 1,
                        LocationName = model.Locations.LocationName,
                        Amounts = Math.Abs(model.Amounts),
                        PersianDepositDate = model.DepositDate.ConvertMiladiToShamsi("yyyy/MM/dd"),
                        DepositTypes = model.DepositTypes,
                        Description = model.Description
                    };
                }
                else
                    ModelState.AddModelError(string.Empty, "اطلاعات یافت نشد");
            }
            return PartialView("_Render", vm);
        }
        [HttpPost]
        [AjaxOnly]
        public async Task<IActionResult> CreateOrUpdate(DepositViewmodel viewmodel)
        {
            // The location posted with the form is checked against the permitted list, not against
            // the session.
            if (viewmodel.LocationID == 0)
                return NotFound();
            var validlocation = await GetPermitListLocationsAsync();
            if (!validlocation.Any(w => w.Id == viewmodel.LocationID))
                return NotFound();
            // The sign is applied before validation. A payment of 500 is saved as -500, and a
            // receipt stays 500.
            if (viewmodel.DepositTypes == DepositType.Payment)
                viewmodel.Amounts = viewmodel.Amounts * -1;
            if (ModelState.IsValid)
            {
                if (viewmodel.DepositID > 0)
                {
                    // FindAsync looks the record up by key. The location comparison then rejects
                    // an id that belongs to another location.
                    var data = await _Context.Deposits.FindAsync(viewmodel.DepositID);
                    if (data == null || data.LocationID != viewmodel.LocationID)
                        return NotFound();
                    data.UpdateBy = User.Identity.GetUserId();
                    data.UpdateDate = DateTime.Now;
                    data.DepositTypes = viewmodel.DepositTypes;
                    data.Description = viewmodel.Description;
                    // If the Shamsi text does not convert to a date, today's date is used.
                    data.DepositDate = viewmodel.PersianDepositDate.ConvertShamsiToMiladi() ?? DateTime.Today;
                    data.Amounts = viewmodel.Amounts;
                    _Context.Deposits.Update(data);
                    await _Context.SaveChangesAsync();
                    TempData["notification"] = EditSuccess;
                }
                else
                {
                    // A new record gets InsertBy and the posted location. Its date falls back to
                    // today, in the same way as an edit.
                    var ins = new Deposit()
                    {
                        InsertBy = User.Identity.GetUserId(),
                        LocationID = viewmodel.LocationID,
                        DepositTypes = viewmodel.DepositTypes,
                        Amounts = viewmodel.Amounts,
                        Description = viewmodel.Description,
                        DepositDate = viewmodel.PersianDepositDate.ConvertShamsiToMiladi() ?? DateTime.Today,
                    };
                    await _Context.Deposits.AddAsync(ins);
                    await _Context.SaveChangesAsync();
                    TempData["notification"] = OperationSuccess;
                }
            }
            // The same partial is returned whether or not the model was valid, so it shows either
            // validation errors or the notification set above.
            return PartialView("_Render", viewmodel);
        }

        [HttpGet]
        public async Task<IActionResult> LoadExcelFile(int locationid)
        {
            if (locationid == 0)
                return NotFound();

            var validlocation = await GetPermitListLocationsAsync();
            if (!validlocation.Any(w => w.Id == locationid))
                return NotFound();
            // The upload form starts with the location already set, so the posted
            // ImportFileViewmodel carries it back to UploadExcelFile.
            ImportFileViewmodel model = new ImportFileViewmodel(locationid);

            return PartialView("_UploadDepositExcel", model);
        }

        /// <summary>
        /// Builds a configuration from appSettings.json in the process's current directory, each
        /// time it is called.
        /// </summary>
        public IConfigurationRoot GetConnection()
        {
            var builder = new ConfigurationBuilder()
              .SetBasePath(Directory.GetCurrentDirectory())
             .AddJsonFile("appSettings.json");
            var configuration = builder.Build();

            return configuration;
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> UploadExcelFile(ImportFileViewmodel importExcel)
        {
            // With no file attached, the form is shown again and nothing is saved.
            if (importExcel.File == null)
                return PartialView("_UploadDepositExcel", importExcel);
            else
            {
                var validlocation = await GetPermitListLocationsAsync();
                if (!validlocation.Any(w => w.Id == importExcel.LocationID))
                    return NotFound();
                // Each row of the sheet (columns DepositDate, Amounts) is one deposit of the form's
                // centre and kind; a payment is stored negative, as CreateOrUpdate stores it.
                await using var stream = importExcel.File.OpenReadStream();
                // MiniExcel's Query with useHeaderRow returns each row as a dictionary keyed by
                // the header text of the first row.
                foreach (IDictionary<string, object> row in stream.Query(useHeaderRow: true))
                {
                    var amount = Convert.ToDouble(row["Amounts"]);
                    // Every row takes its location and kind from the form. A cell that is already
                    // a DateTime is used as it is; otherwise its text is read as a Shamsi date,
                    // and today is used if that fails.
                    await _Context.Deposits.AddAsync(new Deposit
                    {
                        InsertBy = User.Identity.GetUserId(),
                        LocationID = importExcel.LocationID,
                        DepositTypes = importExcel.DepositTypes,
                        Amounts = importExcel.DepositTypes == DepositType.Payment ? amount * -1 : amount,
                        DepositDate = row["DepositDate"] as DateTime? ?? row["DepositDate"]?.ToString().ConvertShamsiToMiladi() ?? DateTime.Today
                    });
                }
                // Rows are only added in the loop and saved together here, so an exception while
                // reading the sheet leaves nothing saved.
                await _Context.SaveChangesAsync();
                TempData["notification"] = OperationSuccess;
                return PartialView("_UploadDepositExcel", importExcel);
            }
        }

        [HttpPost]
        public IActionResult UploadExcelFile1(ImportFileViewmodel importExcel)
        {
            // Copies the uploaded file into a new temporary file and then renders the default
            // view.
            string path = string.Empty;

            SqlConnection oConn = new SqlConnection(GetConnection().GetSection("ConnectionStrings").GetSection("LocalSqlServer").Value);
             
            path = Path.GetTempFileName();
            FileInfo fInfo = new FileInfo(path);
            // Create local file and copy contents to it   
            using (FileStream fs = System.IO.File.Create(path))
            {
                importExcel.File.CopyTo(fs);
            }

            return View();
        }
        /// <summary>
        /// Returns the upload partial on every path, whether or not a file was posted.
        /// </summary>
        [HttpPost]
        public IActionResult UploadExcelFileOld(ImportFileViewmodel viewmodel)
        {

            if (viewmodel.File != null)
            {
                try
                {
                    string[] FileHeader = { "DepositDate", "Amounts", "LocationID" };
                }

                catch (Exception)
                {
                    return PartialView("_UploadDepositExcel");
                }
            }
            return PartialView("_UploadDepositExcel");
        }

        #endregion

    }
}
