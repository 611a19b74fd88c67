/*
 * Manages training files whose contents are kept as bytes in the database: a table page, a JSON
 * feed with search and paging, an insert/edit form with upload checks, and download and delete by
 * id. Index sets up the table, which reads rows from GetData. Render fills the form, which posts
 * to CreateOrUpdate. CreateOrUpdate reads an uploaded file into memory, checks it, and then either
 * updates the stored row or inserts a new one. DownloadFileFromDatabase sends the stored bytes
 * back under their saved name and content type, and DeleteFileFromDatabase removes the row and
 * returns to Index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Common.Attributes;
using Common.Utilities;
using Data;
using Entities.Fava;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using ViewModels;
using ViewModels.ReportRequiermentsViewModels;

namespace WebAppHis.Areas.Fava.Controllers
{

    [Area("Fava")]
    [DisplayName("مدیریت فناوری اطلاعات|فایلهای آموزشی")]
    public class TrainingFileController : BaseFavaController
    {
        private readonly PortalDbContext _context;

        public TrainingFileController(PortalDbContext context, IApplicationUserManager userManager) : base(userManager,
            context)
        {
            _context = context;
            _context.CheckArgumentIsNull(nameof(_context));
        }

        [HttpGet, DisplayName("مشاهده"), Authorize(Policy = "DynamicPermission")]
        public IActionResult Index()
        {
            var area = this.ControllerContext.RouteData.Values["area"]?.ToString();
            var action = ControllerContext.RouteData.Values["action"]?.ToString();
            var controller = ControllerContext.RouteData.Values["controller"]?.ToString();
            // The table caption is the description read from the TrainingFile class.
            ViewBag.TableFieldsViewModel =
                new TableFieldsViewModel(area, controller, typeof(TrainingFile).GetClassDescription());

            return View("IndexPublic1");
        }

        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit,
            string sort, int locationid)
        {
            int total = 0;

            if (!string.IsNullOrWhiteSpace(search))
            {
                // Arabic yeh and kaf become their Persian forms, so a search typed with an Arabic
                // keyboard still matches Persian text.
                search = search.ToString().Replace("ي", "ی").Replace("ك", "ک");
            }
            else
            {
                search = "";
            }

            var query = _context.TrainingFile.Where(w =>
                    w.Title.Contains(search) || w.Description.Contains(search));
            // Counted after filtering and before paging, so the total is the number of matches,
            // not the page size.
            total = await query.CountAsync();

            // A limit of 0 takes all matches in one page.
            if (limit == 0) limit = total;

            // Oldest insert first, then one page is cut out with offset and limit.
            var model = await query.OrderBy(o => o.InsertDate).Skip(offset).Take(limit).ToListAsync();

            foreach (var item in model)
            {
                // Row numbers continue across pages: offset 10 gives 11, 12 and so on.
                item.Row = ++offset;
            }

            return
                Json(new { total, rows = model });
        }

        [HttpGet, DisplayName("درج و ویرایش"), Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Render(int id)
        {
            var vm = new TrainingFile();
            if (id > 0)
            {
                var model = await _context.TrainingFile.FindAsync(id);
                if (model == null) return NotFound();
                // The stored entity itself is sent to the form; an id not found gives 404.
                vm = model;
            }

            return PartialView("_Render", vm);
        }

        [HttpPost]
        public async Task<IActionResult> CreateOrUpdate(TrainingFile viewmodel)
        {
            byte[] tempData = null;
            if (ModelState.IsValid)
            {
                if (viewmodel.File != null)
                {
                    // The upload is buffered in memory before it is checked and stored.
                    using (var stream = new MemoryStream())
                    {
                        await viewmodel.File.CopyToAsync(stream);
                        // Checked as the compressed file type; the extension is passed with its
                        // dot turned into a space, so ".zip" is sent as " zip".
                        var result = stream.ToArray().IsValidFile(FileExtensions.FileType.Compress,
                            Path.GetExtension(viewmodel.File.FileName).Replace('.', ' '));
                        if (result)
                        {
                            // The bytes are kept only after the check passes, and a failed check
                            // returns the form with an error before anything is saved.
                            tempData = stream.ToArray(); //یک جداول بایت بصورت موقت
                        }
                        else
                        {
                            ModelState.AddModelError("", "فایل نامعتبر است");
                            return PartialView("_Render", viewmodel);
                        }
                    }
                }

                if (viewmodel.Id != 0)
                {
                    var model = await _context.TrainingFile.FindAsync(viewmodel.Id);
                    model.Title = viewmodel.Title;
                    model.Description = viewmodel.Description;
                    // On edit the stored bytes are replaced only when a new file came with the
                    // post. The saved file name, extension and content type stay as they were.
                    if (tempData != null)
                        model.Data = tempData;
                    _context.TrainingFile.Update(model);
                    await _context.SaveChangesAsync();
                    TempData["notification"] = EditSuccess;
                }
                else
                {
                    // An insert needs an accepted upload; without one the form comes back with an
                    // error.
                    if (tempData == null)
                    {
                        ModelState.AddModelError("", "فایل نامعتبر است");
                        return PartialView("_Render", viewmodel);
                    }

                    // Name and extension are stored apart, e.g. "guide.zip" becomes "guide" and
                    // ".zip", and the download joins them back.
                    var fileName = Path.GetFileNameWithoutExtension(viewmodel.File.FileName);

                    var extension = Path.GetExtension(viewmodel.File.FileName);
                    var fileModel = new TrainingFile()
                    {
                        FileType = viewmodel.File.ContentType,
                        Extension = extension,
                        FileName = fileName,
                        Description = viewmodel.Description,
                        Title = viewmodel.Title,
                        Data = tempData
                    };


                    await _context.TrainingFile.AddAsync(fileModel);
                    await _context.SaveChangesAsync();
                    TempData["notification"] = OperationSuccess;
                }
            }

            return PartialView("_Render", viewmodel);
        }

        public async Task<IActionResult> DownloadFileFromDatabase(int id)
        {
            var file = await _context.TrainingFile.Where(x => x.Id == id).FirstOrDefaultAsync();
            if (file == null)
                return NotFound();
            // Sends the stored bytes with the saved content type, named by joining the file name
            // and its extension.
            return File(file.Data, file.FileType, file.FileName + file.Extension);
        }

        [DisplayName("حذف"), Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> DeleteFileFromDatabase(int id)
        {
            var file = await _context.TrainingFile.Where(x => x.Id == id).FirstOrDefaultAsync();
            // A missing id returns to Index without any message.
            if (file == null) return RedirectToAction("Index");

            _context.TrainingFile.Remove(file);
            await _context.SaveChangesAsync();

            // The message is built after the save, from the removed entity's name and extension.
            TempData["Message"] = "Removed " + file.FileName + file.Extension + " successfully from Database.";

            return RedirectToAction("Index");
        }
    }
}
