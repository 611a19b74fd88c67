/*
 * Serves a searchable, paged table of invoice rows loaded through a stored procedure. Index
 * renders the shared table view, and GetData answers its JSON requests with a total count and one
 * page of rows. GetData cleans up the search text, then calls GetDataListAsync, which runs the
 * procedure and numbers the rows. Paging happens in memory only after the full result is loaded.
 */
using System.ComponentModel;
using Common.Utilities;
using Data;
using Data.UnitOfWork;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Service.Contracts;
using ViewModels;
using ViewModels.VELTEVEX;
using ViewModels.ReportRequiermentsViewModels;

namespace WebAppHis.Areas.VELTEVEX.Controllers
{
    [Area("VELTEVEX")]
    [DisplayName("سامانه مدیریت |فاکتور فروش راهکاران")]
    
    public class VeltevexInvoiceController : BaseVELTEVEXController
    {
        private readonly IGUnitOfWork<RahkaranDbContext> _Context;
        private readonly IApplicationUserManager _userManager;
        

        
       
        public VeltevexInvoiceController(IApplicationUserManager usermanager, 
            IGUnitOfWork<RahkaranDbContext> Context,
            PortalDbContext portalDbContext
            ) : base(usermanager,portalDbContext)
        {
            _Context = Context;
            _Context.CheckArgumentIsNull(nameof(_Context));
            _userManager = usermanager;
            _userManager.CheckArgumentIsNull(nameof(_userManager));
        }



        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
       
      
        public IActionResult Index()
        {

            // Route values can be null when absent; only area and controller are passed to the
            // table model, and action is read but not used.
            var area = ControllerContext.RouteData.Values["area"]?.ToString();
            var action = ControllerContext.RouteData.Values["action"]?.ToString();
            var controller = ControllerContext.RouteData.Values["controller"]?.ToString();
           

            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(area, controller, "فاکتور فروش های ارتز و پروتز", 0, "" ,"", "_Table", "");
            return View("IndexPublic1");
        }



        [HttpGet]
        [Authorize]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort)
        {
            List<VeltevexInVoice> invoice = new List<VeltevexInVoice>();
            int total = 0;
            // Empty or whitespace searches, and any search under three characters, return total 0
            // with no rows, so the stored procedure runs only for real queries.
            if (string.IsNullOrWhiteSpace(search))
            {
                search = "";
                return Json(new { total, rows = invoice });

            }
            else
            {
                if (search.Length < 3)
                {
                    return Json(new { total, rows = invoice });
                }

                // Arabic yeh and kaf are swapped for their Persian forms so text typed with either
                // keyboard matches the same data.
                search = search.ToString().Replace("ي", "ی").Replace("ك", "ک");
                if (limit == 0)
                    limit = total;
         

                invoice = await GetDataListAsync(search);

                if (search != "")
                    total = invoice.Count();
                // A limit of 0 takes every row from offset onward; e.g. 45 results, offset 20,
                // limit 10 returns rows 21–30 with total 45.
                invoice = invoice.Skip(offset).Take(limit == 0 ? total : limit).ToList();
              

                var tm=new { total = total, rows = invoice };
            }
           
            return Json(new {total=total, rows=invoice});
        }


        public async  Task<List<VeltevexInVoice>> GetDataListAsync(string searchText)
        {


            // The doubled braces make the interpolated string pass a literal {0} placeholder, so
            // the search text goes to VeltevexGetJanbazGoods as a parameter rather than being spliced
            // into the SQL.
            var model =await _Context.BaseRepository<VeltevexInVoice>().ExecWithStoreProcedureAsync($"VeltevexGetJanbazGoods {{0}}", searchText);
            //convert to list




            var modelList = model.ToList();
            // Rows are numbered from 1 over the full result before GetData pages it, so each row
            // keeps its overall position on every page.
            int i = 0;
            foreach (var item in modelList)
            {
                item.Row = ++i;
            }
            return modelList;
        }

      

    }
}
