/*
 * Serves the phone book screen: a table page, a JSON feed that pages and sorts entries for it, an
 * insert/edit form, and a delete confirmation followed by the delete itself. Index only sets up
 * the table, and the table pulls its rows from GetData. GetData turns the requested column title
 * and direction into an ordering string, and GetPaginateFavaPhoneBookAsync filters, orders and
 * slices the rows. Render fills the form, which posts to CreateOrUpdate. The Delete GET shows the
 * confirmation, and the POST with the same action name removes the row.
 */
using System.ComponentModel;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Common.Attributes;
using Common.Utilities;
using Data;
using Entities.Fava;
using Service.Contracts;
using System.Linq.Dynamic.Core;
using ViewModels;
using ViewModels.ReportRequiermentsViewModels;

namespace WebAppHis.Areas.Fava.Controllers
{
    [Area("Fava")]
    [DisplayName("مدیریت فناوری اطلاعات|دفتر تلفن")]
    public class FavaPhoneBooksController : BaseFavaController
    {
        private readonly PortalDbContext _context;

        /// <summary>
        /// The same context instance goes to the base controller and is kept here for the queries
        /// below; construction throws if it is null.
        /// </summary>
        public FavaPhoneBooksController(PortalDbContext context, IApplicationUserManager userManager) : base(userManager, context)
        {
            _context = context;
            _context.CheckArgumentIsNull(nameof(_context));
        }

        [HttpGet, DisplayName("مشاهده"), Authorize(Policy = "DynamicPermission")]
        public IActionResult Index()
        {
            // Area and controller names from the route, together with a fixed caption, tell the
            // shared IndexPublic1 view which table to build.
            var area = this.ControllerContext.RouteData.Values["area"]?.ToString();
            var action = ControllerContext.RouteData.Values["action"]?.ToString();
            var controller = ControllerContext.RouteData.Values["controller"]?.ToString();
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(area, controller, "اطلاعات همکاران");

            return View("IndexPublic1");
        }

        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort)
        {
            // This count covers every row and is kept only when there is no search; a search
            // replaces it with the filtered count below.
            var total = await _context.FavaPhoneBook.CountAsync();
            if (string.IsNullOrWhiteSpace(search))
                search = "";

            // A limit of 0 means the whole table in one page, e.g. 250 rows in the table gives
            // limit 250.
            if (limit == 0) limit = total;
            List<FavaPhoneBook> list;

            // Only these two column titles are matched, to FirstName and LastName; any other sort
            // value falls back to LastName descending, whatever the order says.
            if (sort == "نام")
            {
                if (order == "asc")
                    list = await GetPaginateFavaPhoneBookAsync(offset, limit, "FirstName", search);
                else
                    list = await GetPaginateFavaPhoneBookAsync(offset, limit, "FirstName desc", search);
            }
            else if (sort == "نام خانوادگی")
            {
                if (order == "asc")
                    list = await GetPaginateFavaPhoneBookAsync(offset, limit, "LastName", search);
                else
                    list = await GetPaginateFavaPhoneBookAsync(offset, limit, "LastName desc", search);
            }
            else
                list = await GetPaginateFavaPhoneBookAsync(offset, limit, "LastName desc", search);

            // The same five-column filter as the page query, so the total agrees with the filtered
            // rows and the client can work out the page count.
            if (search != "") total = await _context.FavaPhoneBook.CountAsync(t =>
                    t.FirstName.Contains(search) ||
                    t.LastName.Contains(search) || t.Phone1.Contains(search) || t.Phone2.Contains(search)
                    || t.Description.Contains(search));

            return
                Json(new { total, rows = list }); //پاس دادن مجموع و ردیفهای جدول به بوت استرپ برای صفحه بندی
        }

        /// <summary>
        /// Builds the ordering from the orderBy text through System.Linq.Dynamic.Core, so it must
        /// be a real property name, optionally followed by " desc". The rows are read without
        /// tracking because they are only serialized.
        /// </summary>
        private async Task<List<FavaPhoneBook>> GetPaginateFavaPhoneBookAsync(int offset, int limit, string orderBy, string searchText)
        {
            var getDateTimesForSearch = searchText.GetDateTimeForSearch();

            var list = await _context.FavaPhoneBook.Where(t =>
                    t.FirstName.Contains(searchText) ||
                    t.LastName.Contains(searchText) || t.Phone1.Contains(searchText) || t.Phone2.Contains(searchText)
                    || t.Description.Contains(searchText))
                .OrderBy(orderBy).Skip(offset).Take(limit).AsNoTracking().ToListAsync();

            foreach (var item in list)
            {
                // Numbers rows across pages: with offset 20 the rows get 21, 22 and so on.
                item.Row = ++offset;
            }

            return list;
        }


        [HttpGet, DisplayName("درج و ویرایش"), Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Render(int id)
        {
            // An id of 0 or below leaves the entity empty, so the form opens for insert; a
            // positive id not found gives 404.
            FavaPhoneBook vm = new FavaPhoneBook();
            if (id > 0)
            {
                var fava = await _context.FavaPhoneBook.FindAsync(id);
                if (fava == null) return NotFound();

                // Fields are copied into a fresh object, so the form gets the values without the
                // tracked instance.
                vm.FavaPhoneBookId = fava.FavaPhoneBookId;
                vm.FirstName = fava.FirstName;
                vm.LastName = fava.LastName;
                vm.Phone1 = fava.Phone1;
                vm.Phone2 = fava.Phone2;
                vm.Phone3 = fava.Phone3;
                vm.Description = fava.Description;
                vm.Bio = fava.Bio;

            }

            return PartialView("_Render", vm);
        }

        [HttpPost, DisplayName("ذخیره"), Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> CreateOrUpdate(FavaPhoneBook viewModel)
        {
            // When validation fails nothing is saved, and the posted model goes back with its
            // errors.
            if (ModelState.IsValid)
            {
                // A non-zero id means edit: the stored row is loaded and the form fields are
                // copied onto it.
                if (viewModel.FavaPhoneBookId != 0)
                {
                    var model = await _context.FavaPhoneBook.FindAsync(viewModel.FavaPhoneBookId);
                    model.FirstName = viewModel.FirstName;
                    model.LastName = viewModel.LastName;
                    model.Phone1 = viewModel.Phone1;
                    model.Phone2 = viewModel.Phone2;
                    model.Phone3 = viewModel.Phone3;
                    model.Bio = viewModel.Bio;
                    model.Description = viewModel.Description;
                    _context.FavaPhoneBook.Update(model);
                    await _context.SaveChangesAsync();
                    TempData["notification"] = EditSuccess;
                }
                else
                {
                    // A new entity is built from the posted fields, so the id the client posts is
                    // not used and the database assigns one.
                    FavaPhoneBook phone = new FavaPhoneBook()
                    {
                        FirstName = viewModel.FirstName,
                        LastName = viewModel.LastName,
                        Phone1 = viewModel.Phone1,
                        Phone2 = viewModel.Phone2,
                        Phone3 = viewModel.Phone3,
                        Bio = viewModel.Bio,
                        Description = viewModel.Description
                    };
                    await _context.FavaPhoneBook.AddAsync(phone);
                    await _context.SaveChangesAsync();
                    TempData["notification"] = OperationSuccess;
                }
            }

            return PartialView("_Render", viewModel);
        }



        /// <summary>
        /// Only answers AJAX requests; a missing id or a missing row gives 404.
        /// </summary>
        [HttpGet, DisplayName("حذف"), Authorize(Policy = "DynamicPermission"), AjaxOnly]
        public async Task<IActionResult> Delete(int? id)
        {
            if (id == null)
            {
                return NotFound();
            }

            var favaPhoneBook = await _context.FavaPhoneBook
                .FirstOrDefaultAsync(m => m.FavaPhoneBookId == id);
            if (favaPhoneBook == null)
            {
                return NotFound();
            }

            return View(favaPhoneBook);
        }

        /// <summary>
        /// Shares the Delete action name, so the confirmation form posts back to the same URL, and
        /// the antiforgery token must come with it.
        /// </summary>
        [HttpPost, ActionName("Delete"), ValidateAntiForgeryToken]
        public async Task<IActionResult> DeleteConfirmed(int id)
        {
            var favaPhoneBook = await _context.FavaPhoneBook.FindAsync(id);
            _context.FavaPhoneBook.Remove(favaPhoneBook);
            await _context.SaveChangesAsync();
            return RedirectToAction(nameof(Index));
        }

        private bool FavaPhoneBookExists(int id)
        {
            // True when any row has this id.
            return _context.FavaPhoneBook.Any(e => e.FavaPhoneBookId == id);
        }
    }
}
