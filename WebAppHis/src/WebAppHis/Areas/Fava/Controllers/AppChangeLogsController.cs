/*
 * Manages software change-log entries, each with a title, a description and an optional attached
 * document stored as bytes in the database. Index sets up the shared table view, and GetData feeds
 * it pages filtered by title or description. Render returns the edit form, either blank or filled
 * from an existing row. CreateOrUpdate saves that form: an upload is read into memory and its
 * contents are checked as a document before the bytes are kept. DownloadFileFromDatabase streams a
 * stored file back under its saved name. DeleteFileFromDatabase removes the row and then redirects
 * to Index.
 */
using Data;
using Entities.Fava;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Common.Utilities;
using Service.Contracts;
using Entities;
using WebAppHis.Controllers;

namespace WebAppHis.Areas.Fava.Controllers
{
    [Area("Fava")]
    [DisplayName("مدیریت فناوری اطلاعات|ثبت تغییرات نرم افزار")]

    public class AppChangeLogsController : BaseFavaController
    {
        private readonly PortalDbContext _context;
        public AppChangeLogsController(PortalDbContext context, IApplicationUserManager? userManager) : base(userManager, context)
        {
            _context = context;
            _context.CheckArgumentIsNull(nameof(_context));
        }

        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public IActionResult Index()
        {

            var areaName = this.ControllerContext.RouteData.Values["area"]?.ToString();
            var actionName = this.ControllerContext.RouteData.Values["action"]?.ToString();
            var controllerName = this.ControllerContext.RouteData.Values["controller"]?.ToString();

            // The table title comes from the class description of AppChangeLog, and the table is
            // bound to the _Table action.
            ViewBag.TableFieldsViewModel = new ViewModels.ReportRequiermentsViewModels.TableFieldsViewModel(areaName, controllerName, typeof(AppChangeLog).GetClassDescription(), 0, "", "", "_Table", "");
            return View( "IndexPublic1");
        }

        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort,
            int locationid)
        {
            int total = 0;
            if (!string.IsNullOrWhiteSpace(search))
            {
                // Arabic yeh and kaf are replaced with their Persian forms, so a term typed with
                // either keyboard layout matches the stored text.
                search = search.ToString().Replace("ي", "ی")
                             .Replace("ك", "ک");
            }
            else
                search = "";

            var query = _context.AppChangeLog.Where(w => 
            w.Title.Contains(search) ||
            w.Description.Contains(search));
            // The total is taken before paging, so it reflects every entry that matches the
            // search.
            total = await query.CountAsync();

            // A limit of zero means "return everything": taking as many rows as the total returns
            // the whole filtered set.
            if (limit == 0)
                limit = total;

            // Unlike the admission list, entries are listed oldest first.
            var model = await query.OrderBy(o => o.InsertDate).Skip(offset).Take(limit).ToListAsync();


            foreach (var item in model)
            {
                // Numbering continues from the offset, giving 1-based row numbers across pages.
                item.Row = ++offset;
            }

            return Json(new
            {
                total,
                rows = model
            });
        }

        [HttpGet]
        [DisplayName("درج و ویرایش")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Render(int id)
        {

            var vm = new AppChangeLog();

            // An id of 0 or less yields a blank entry for creation; a positive id must match an
            // existing row, or the result is 404.
            if (id > 0)
            {
                AppChangeLog model = await _context.AppChangeLog.FindAsync(id);
                if (model == null)
                {
                    return NotFound();
                }
                vm = model;
            }

            return PartialView( "_Render", vm);
        }

        [HttpPost]
        public async Task<IActionResult> CreateOrUpdate(AppChangeLog vm)
        {
            byte[] tempData = null;

            // Name, extension and content type are read from the upload before validation, so they
            // are available to both the update and create branches.
            var fileName = vm.File != null ? Path.GetFileNameWithoutExtension(vm.File.FileName) : "";
            var extension = vm.File != null ? Path.GetExtension(vm.File.FileName) : "";
            var fileType = vm.File != null ? vm.File.ContentType : "";


            if (ModelState.IsValid == false)
                return PartialView("_Render", vm);

            if (vm.File != null)
            {
                using (var stream = new MemoryStream())
                {
                    await vm.File.CopyToAsync(stream);
                    // The bytes are checked against the document file category. The extension is
                    // passed with its dot turned into a space, so ".pdf" becomes " pdf".
                    var res = stream.ToArray().IsValidFile(Common.Utilities.FileExtensions.FileType.Document,
                        Path.GetExtension(vm.File.FileName).Replace('.', ' '));
                        if (res)
                        {
                            // Bytes are kept only when the check passes; otherwise tempData stays
                            // null and no file content is saved.
                            tempData = stream.ToArray();

                        }

                    
                }
            }





            // A nonzero Id means an edit. The stored row is loaded and its fields are overwritten,
            // instead of attaching the posted object.
            if (vm.Id != 0)
            {
                AppChangeLog model = await _context.AppChangeLog.FindAsync(vm.Id);

                if (model == null)
                {
                    return NotFound();
                }

                model.Title = vm.Title;
                model.Description = vm.Description;

                // The stored file and its metadata are replaced only when a new valid upload came
                // in; editing the text alone keeps the old attachment.
                if (tempData != null)
                {
                    model.Data = tempData;
                    model.FileType = fileType;
                    model.Extension = extension;
                    model.FileName = fileName;
                }

                _context.AppChangeLog.Update(model);
                await _context.SaveChangesAsync();
                TempData["notification"] = EditSuccess;
            }
            else
            {

                // A new entry takes its name, extension and type from the posted file; Data is set
                // only if the content passed the check.
                AppChangeLog fileModel = new()
                {
                    FileType = fileType,
                    Extension = extension,
                    FileName = fileName,
                    Description = vm.Description,
                    Title = vm.Title
                };
                if (tempData != null)
                    fileModel.Data = tempData;

                await _context.AppChangeLog.AddAsync(fileModel);
                await _context.SaveChangesAsync();

                TempData["notification"] = OperationSuccess;
            }


            // The form is returned again with the posted values, and the TempData notification
            // reports the outcome.
            return PartialView("_Render", vm);
        }

        public async Task<IActionResult> DownloadFileFromDatabase(int id)
        {
            var file = await _context.AppChangeLog.Where(x => x.Id == id).FirstOrDefaultAsync();
            if (file == null) return NotFound();
            // The download name is rebuilt from the stored name plus its extension, and it is
            // served with the saved content type.
            return File(file.Data, file.FileType, file.FileName + file.Extension);
        }

        [DisplayName("حذف")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> DeleteFileFromDatabase(int id)
        {
            var file = await _context.AppChangeLog.Where(x => x.Id == id).FirstOrDefaultAsync();
            _context.AppChangeLog.Remove(file);
            await _context.SaveChangesAsync();
            // The message uses the name read before removal; it goes in TempData so it is still
            // available after the redirect.
            TempData["Message"] = "Removed " + file.FileName + file.Extension + " successfully from Database.";
            return RedirectToAction(nameof(Index));
        }
    }
}
