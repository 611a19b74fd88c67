/*
 * Lists lot records kept in the portal database as a paged, searchable JSON table, and imports new
 * lots from a stored procedure on an external database tied to the user's location. Index renders
 * a shared table view. GetData answers that table by turning the sort request into a dynamic
 * ordering string, then combining one page from GetPaginateAsync with a count over the same search
 * filter. The POST UpdateLotsFromRahkaran calls ExecuteSPAsync, keeps the fetched rows whose LotId
 * is not yet stored, and inserts them in one save. Both paging and import read the parent location
 * id from session.
 */
using AutoMapper;
using Common.Utilities;
using Data;
using Entities.HIS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using ViewModels;
using ViewModels.ReportRequiermentsViewModels;
using ViewModels.TurnRating;
using WebAppHis.Areas.VELTEVEX.Controllers;

namespace WebAppHis.Areas.TurnRatings.Controllers
{


    [Area("TurnRatings")]
    [DisplayName("نوبت دهی |تعاریف کالاهای راهکاران")]
    public class TurnRatingRKLotsController : BaseVELTEVEXController
    {
        /// <summary>
        /// The same context instance is passed to the base controller; every query and insert in
        /// this controller goes through it.
        /// </summary>
        private readonly PortalDbContext _Context;

        public TurnRatingRKLotsController(IApplicationUserManager usermanager, PortalDbContext Context) : base(usermanager, Context)
        {

            _Context = Context;
        }


        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public IActionResult Index()
        {

            // The route values are read at run time, so the shared view gets this controller's own
            // area and controller names rather than fixed strings.
            string area = ControllerContext.RouteData.Values["area"]?.ToString();
            string action = ControllerContext.RouteData.Values["action"]?.ToString();
            string controller = ControllerContext.RouteData.Values["controller"]?.ToString();

            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(area, controller, "کالاهای راهکاران", 0, "", "", "_Table", "");

            return View("IndexPublic1");
        }

        [HttpGet]
        [Authorize]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string? sort,
                                         int locationid, string? datefrom, string? dateto)
        {


            IList<TurnRatingRKLotsViemodel> model = new List<TurnRatingRKLotsViemodel>();
            int total = 0;


            // An empty search becomes "", and Contains("") matches every row, so the page and the
            // count then cover the whole table.
            if (string.IsNullOrWhiteSpace(search)) search = "";
            else search = search.CleanString();

            // Missing dates default to today and to thirty days from now; supplied dates are read
            // as Shamsi and converted with ConvertShamsiToMiladi.
            DateTime? FromDate = string.IsNullOrEmpty(datefrom) ? DateTime.Today : datefrom?.ConvertShamsiToMiladi();
            DateTime? ToDate = string.IsNullOrEmpty(dateto) ? DateTime.Now.AddDays(30) : dateto?.ConvertShamsiToMiladi();



            // Only LotId and LotCode are honoured as sort columns. Any other value, null included,
            // falls back to LotName descending. The strings are dynamic LINQ ordering expressions
            // that OrderBy applies inside GetPaginateAsync.
            if (sort == "LotId")
            {
                if (order == "asc") model = await GetPaginateAsync(offset, limit, "LotId", search);
                else model = await GetPaginateAsync(offset, limit, "LotID desc", search);
            }
            else if (sort == "LotCode")
            {
                if (order == "asc") model = await GetPaginateAsync(offset, limit, "LotCode", search);
                else model = await GetPaginateAsync(offset, limit, "LotCode desc", search);
            }

            else
                model = await GetPaginateAsync(offset, limit, "LotName desc", search);


            // The count uses the same filter as the page but no Skip or Take, and unlike
            // GetPaginateAsync it does not depend on the session location.
            total = await _Context.TurnRatingRKLots.CountAsync(w => w.LotCode.Contains(search) || w.LotName.Contains(search));

            if (limit == 0) limit = total;

            return Json(new { total, rows = model });


        }




        /// <summary>
        /// Returns one page of lots as view models, each with a 1-based Row number that continues
        /// from offset. If the session holds no parent location (id 0), it returns an empty list
        /// without querying.
        /// </summary>
        private async Task<List<TurnRatingRKLotsViemodel>> GetPaginateAsync(int offset, int limit, string orderBy, string searchText)
        {

            var PrntLocstionId = GetParentLocationIdFromSession();
            if (PrntLocstionId == 0) return new List<TurnRatingRKLotsViemodel>();

            if (searchText.Length > 0) searchText = searchText.CleanString();

            // Filtering, ordering, Skip and Take are all composed before Select, so they run in
            // the database. IsActive is stored as a number, and only 1 maps to true.
            var model = await _Context.TurnRatingRKLots.Where(w => w.LotCode.Contains(searchText) || w.LotName.Contains(searchText)).OrderBy(orderBy).Skip(offset).Take(limit).AsNoTracking().Select(s => new TurnRatingRKLotsViemodel
            {
                Id = s.Id,
                LotCode = s.LotCode,
                LotId = s.LotId,
                CategoryId = s.CategoryId,

                UnitId = s.UnitId,
                IsActive = (s.IsActive == 1 ? true : false),

                CategoryName = s.CategoryName,
                LotName = s.LotName,
                UnitName = s.UnitName,
                Mojodi = s.Mojodi,




            }).ToListAsync();


            // Numbering starts after offset: with offset 20 and three rows, Row becomes 21, 22 and
            // 23.
            int i = offset;
            foreach (var item in model)
            {
                item.Row = ++i;
            }

            return model;
        }



        [HttpGet]
        public IActionResult UpdateLotsFromRahkaran()
        {
            return View("_RenderLots");
        }

        [HttpPost]
        public async Task<IActionResult> UpdateLotsFromRahkaran(TurnRatingRKLotsViemodel vm)
        {




            // vm.LotId is used only for this zero check; the import below fetches every lot the
            // procedure returns.
            if (vm.LotId == 0)
            {
                ModelState.AddModelError("", "کد یکی از کالاهای مورد نظر را وارد نمایید ");
                return View("_RenderLots");
            }



            // A null result means the connection or the query failed inside ExecuteSPAsync; an
            // empty list is treated as the same failure.
            List<TurnRatingRKLots> RKLots = await ExecuteSPAsync();

            if (RKLots == null || RKLots.Count() == 0)
            {
                ModelState.AddModelError("", "اطلاعات به درستی خوانده نشده. تنظیمات را بررسی نمایید.");
                return View("_RenderLots");
            }


            // Every stored LotId is loaded once, so the filtering below runs in memory. Example:
            // stored {5, 7}, fetched {5, 8, 9}, so lots 8 and 9 are added.
            var lotIds = await _Context.TurnRatingRKLots.Select(s => s.LotId).ToListAsync();

            var existLotsId = lotIds.ToList();

            List<TurnRatingRKLots> lotsList = new List<TurnRatingRKLots>();

            // This pass adds every fetched lot with an unknown LotId, whether active or not.
            foreach (var item in RKLots.Where(w => !existLotsId.Contains(w.LotId)))
            {
                try
                {

                    lotsList.Add(item);
                }
                catch (Exception ex)
                {




                    var error = ex.Message;
                    var errorstring = ex.ToString();
                    var errordata = ex.Data;

                }

            }


            // Items already in lotsList are excluded by reference, so no entity is queued twice.
            foreach (var item in RKLots.Where(w => (w.IsActive == 1) && !existLotsId.Contains(w.LotId) && !lotsList.Contains(w)))
            {
                try
                {

                    lotsList.Add(item);
                }
                catch (Exception ex)
                {



                    var error = ex.Message;
                    var errorstring =  ex.ToString();
                    var errordata = ex.Data;


                }

            }

            // Inserts happen in a single SaveChangesAsync. When nothing is new, the list is empty
            // and the success notification is still set.
            await _Context.TurnRatingRKLots.AddRangeAsync(lotsList);
            await _Context.SaveChangesAsync();

            TempData["notification"] = OperationSuccess;
            return View("_RenderLots");
        }


        private async Task<List<TurnRatingRKLots>> ExecuteSPAsync()

        {

            var location = await _Context.Locations.FirstAsync(w => w.Id == GetParentLocationIdFromSession());

            string Sql = " Veltevex_PortalMojodi  @f1 ";


            Dictionary<string, object> parameters = new Dictionary<string, object>() { { "@f1", " " }            };



            IEnumerable<object> result;

            try
            {

                var connection = SqlDataHelper.CreateConnectionString(location.FishSalaryDbName
                 , FishSalaryAccount["UserName"], FishSalaryAccount["Password"], location.FishSalaryServerAddress);
                result = await connection.CollectionFromSql(Sql, parameters);
            }
            catch (Exception ex)
            {
                var error = ex.Message;
                var errorstring = ex.ToString();
                var errordata = ex.Data;
                return null;
            }

            List<TurnRatingRKLots> model = new List<TurnRatingRKLots>();

            try
            {

                // Each row is read through dynamic binding by property name, so a column missing
                // from the procedure's result fails at run time and reaches the catch below.
                model = result.Select<object, TurnRatingRKLots>((dynamic s) => new TurnRatingRKLots
                {
                    CategoryId = s.CategoryId,
                    UnitId = s.UnitId,
                    LotId = s.LotId,
                    LotCode = s.LotCode,
                    LotName = s.LotName,
                    UnitName = s.UnitName,
                    Mojodi = s.Mojodi,
                    CategoryName = s.CategoryName,
                    IsActive = s.IsActive


                }).ToList();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                var msg = ex.Message;
                var HResult = ex.HResult;
                var data = ex.Data;

                throw;
            }


            return model;
        }











        /// <summary>
        /// Returns the view named after the action, with no model.
        /// </summary>
        public IActionResult Render()
        {


            return View();
        }

        public IActionResult CreateOrUpdate()
        {


            return View();
        }


    }
}
