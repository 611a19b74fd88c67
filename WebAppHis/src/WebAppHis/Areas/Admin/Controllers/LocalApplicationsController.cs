/*
 * Serves the admin pages that list, show, create, edit and delete LocalApplications link records.
 * Each record's logo lives as a file under the web root's CacheFiles/localAppLogos folder, and the
 * entity stores only that file's name. Index first logs the page visit through the work-table
 * repository, then projects every record into LocalApplicationsIndexedViewModels. Create and Edit
 * save an uploaded file under a new GUID-based name before writing the entity. Delete removes the
 * database row first and then the logo file by its stored name. Every action works on the one
 * injected PortalDbContext and commits its own changes with SaveChangesAsync.
 */
using Data;
using Entities.HomeEntities;
using ViewModels.HomeViewModels;
using Common.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.Linq;
using System.IO;
using Service.CustomServices;

namespace WebAppHis.Areas.Admin.Controllers
{
    [Area("Admin")]

    [DisplayName($"مدیریت سامانه|+ نرم افزارهای عمومی - منوی تنظیمات سیستم")]
    public class LocalApplicationsController : Controller
    {
        /// <summary>
        /// Shared by every action; each action commits its own changes through this context.
        /// </summary>
        private readonly PortalDbContext _Context;
        private readonly IWebHostEnvironment _env;
        /// <summary>
        /// Used only by Index, to record which page the current user opened.
        /// </summary>
        private readonly IWorkTableRepository _workTable;

        public LocalApplicationsController(PortalDbContext Context,
                                           IWebHostEnvironment env,
                                           IWorkTableRepository workTable)
        {
            _Context = Context;
            _Context.CheckArgumentIsNull(nameof(_Context));
            _env = env;
            _env.CheckArgumentIsNull(nameof(_env));
            _workTable = workTable;
            _workTable.CheckArgumentIsNull(nameof(_workTable));
        }

        [Authorize(Policy = "DynamicPermission")]
        [DisplayName("+ مشاهده لینکها")]
        public async Task<IActionResult> Index()
        {

            #region پایش

            // The null-conditional reads give null instead of throwing when a route key is absent.
            string areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            var actionName = ControllerContext.RouteData.Values["action"]?.ToString();
            var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();


            // The history entry is keyed by the LocalApplications class description plus the area,
            // controller and action names read above.
            var work = await _workTable.CreateUserPageHistory(typeof(LocalApplications).GetClassDescription(),
                areaName, controllerName, actionName);

            #endregion



            // The projection runs in the database, so only the mapped columns are fetched; a null
            // IsOpenInNewTab becomes false.
            var lp = await _Context.LocalApplications.Select(s => new LocalApplicationsIndexedViewModels()
            {
                ApplicationPath = s.ApplicationPath,
                Id = s.LocalAppID,
                Title = s.Title,
                Description = s.Description,
                IsLocalApp = s.IsLocalApp,
                Image = s.Image,
                ImageName = s.ImageName,
                IsOpenInNewTab = s.IsOpenInNewTab ?? false
            }).ToListAsync();

            return View(lp);
        }

        #region Details
        /// <summary>
        /// Unlike Edit and Delete, this action has no Authorize policy attribute.
        /// </summary>
        public async Task<IActionResult> Details(int id)
        {
            // An id of 0, which is also what a missing route value binds to, is answered with 404
            // without querying.
            if (id == 0)
            {
                return NotFound();
            }

            // FindAsync returns an already tracked entity when there is one, and otherwise queries
            // by key.
            var localApplications = await _Context.LocalApplications
                .FindAsync(id);
            if (localApplications == null)
            {
                return NotFound();
            }

            return View(localApplications);
        }
        #endregion

        #region New

        [Authorize(Policy = "DynamicPermission")]
        [DisplayName($"ایجاد لینک")]
        public IActionResult Create()
        {
            return View();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Create(LocalApplicationsIndexedViewModels vm)
        {
            if (ModelState.IsValid)
            {
                // Only the extension of the client's file name is kept, and the base name is
                // replaced by a new GUID so uploads never overwrite each other. For example,
                // "logo.PNG" becomes "<guid>.PNG", and a name with no extension becomes the bare
                // GUID.
                if (vm.File != null)
                {
                    var FileExtension = Path.GetExtension(vm.File.FileName);

                    var NewFileName = Guid.NewGuid() + FileExtension;

                    string path = _env.WebRootPath + "/CacheFiles/localAppLogos/" + NewFileName;

                    // FileMode.Create creates the file, or truncates it if it already exists; the
                    // using block closes the stream before the name is recorded.
                    using (var stream = new FileStream(path, FileMode.Create))
                    {
                        await vm.File.CopyToAsync(stream);
                    }
                    vm.ImageName = NewFileName;
                }
                else vm.ImageName = "defaultApp.png";
                // When no file was uploaded, ImageName has already been set to "defaultApp.png"
                // above. Title is trimmed, the inserting user comes from the current identity, and
                // new records always start active.
                var model = new LocalApplications()
                {
                    Title = vm.Title.Trim(),
                    IsLocalApp = vm.IsLocalApp,
                    ApplicationPath = vm.ApplicationPath,
                    Description = vm.Description,
                    InsertBy = User.Identity.GetUserId(),
                    IsActive = true,
                    IsOpenInNewTab = vm.IsOpenInNewTab,
                };
                if (vm.ImageName.HasValue())
                {
                    model.ImageName = vm.ImageName;
                }

                // The entity is only queued here; nothing reaches the database until
                // SaveChangesAsync.
                await _Context.LocalApplications.AddAsync(model);
                await _Context.SaveChangesAsync();
                return RedirectToAction("Index");
            }
            // Invalid input redisplays the form with the user's values and validation errors.
            return View(vm);
        }
        #endregion

        #region Edit

        /// <summary>
        /// Fills the same view model that Create uses, so a single form shape serves both actions.
        /// </summary>
        [Authorize(Policy = "DynamicPermission")]
        [DisplayName($"ویرایش لینک")]
        public async Task<IActionResult> Edit(int? id)
        {
            if (id == null)
            {
                return NotFound();
            }

            var model = await _Context.LocalApplications.FindAsync(id);
            if (model == null)
            {
                return NotFound();
            }

            LocalApplicationsIndexedViewModels vm = new()
            {
                Title = model.Title.Trim(),
                Description = model.Description,
                IsLocalApp = model.IsLocalApp,
                ApplicationPath = model.ApplicationPath,
                Image = model.Image,
                ImageName = model.ImageName,
                IsOpenInNewTab = model.IsOpenInNewTab.GetValueOrDefault()
            };

            return View(vm);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Edit(LocalApplicationsIndexedViewModels viewmodel)
        {
            // The record is loaded before validation, so a missing id yields 404 even when the
            // posted input is invalid.
            var model = await _Context.LocalApplications.FindAsync(viewmodel.Id);
            if (model == null)
            {
                return NotFound();
            }
            if (ModelState.IsValid)
            {
                try
                {
                    // Audit fields come from the current user and the server's local clock.
                    model.UpdateBy = User.Identity.GetUserId();
                    model.UpdateDate = DateTime.Now;
                    model.Title = viewmodel.Title;
                    model.Description = viewmodel.Description;
                    model.IsLocalApp = viewmodel.IsLocalApp;
                    model.ApplicationPath = viewmodel.ApplicationPath;
                    model.IsOpenInNewTab = viewmodel.IsOpenInNewTab;

                    // The stored image name changes only when a new file is posted; otherwise the
                    // existing ImageName is kept.
                    if (viewmodel.File != null)
                    {
                        var FileExtension = Path.GetExtension(viewmodel.File.FileName);

                        var NewFileName = Guid.NewGuid() + FileExtension;

                        string path = _env.WebRootPath + "/CacheFiles/localAppLogos/" + NewFileName;

                        using (var stream = new FileStream(path, FileMode.Create))
                        {
                            await viewmodel.File.CopyToAsync(stream);
                        }
                        model.ImageName = NewFileName;
                    }

                    // The entity is already tracked by FindAsync; Update marks it as modified
                    // before the save.
                    _Context.LocalApplications.Update(model);
                    await _Context.SaveChangesAsync();
                    return RedirectToAction("Index");
                }

                #region Catch

                catch (DbUpdateConcurrencyException ex)
                {
                    var exceptionmessage = ex.Message;
                    var innerException = ex.Data;
                    // Single() expects exactly one conflicting entry and throws if there are none
                    // or several.
                    var exceptionEntry = ex.Entries.Single();
                    // Re-reads the row from the database: null means another user deleted it, any
                    // other value means another user changed it since it was loaded.
                    var datavalue = await exceptionEntry.GetDatabaseValuesAsync();
                    if (datavalue == null)
                    {
                        var message = "ذخیره سازی انجام نشد . داده ها توسط کاربر دیگری حذف شده است.";
                        ModelState.AddModelError(string.Empty, message);
                        // TempData keeps the notification available for the next request as well
                        // as this response.
                        TempData["notification"] = message;
                    }
                    else
                    {
                        var message = "ذخیره سازی انجام نشد. داده ها توسط کاربر دیگری در حال ویرایش است.";
                        ModelState.AddModelError(string.Empty, message);

                        model.RowVersion = model.RowVersion;
                        // Dropping the posted RowVersion entry from ModelState lets the
                        // redisplayed form render the property's current value instead of the
                        // posted one.
                        ModelState.Remove(nameof(model.RowVersion));
                    }
                }

                #endregion

            }
            // Reached on invalid input or after a caught concurrency conflict; the form shows the
            // posted values with any errors added.
            return View(viewmodel);
        }
        #endregion

        #region Delete

        /// <summary>
        /// Returns the confirmation partial; on a bad or unknown id it renders the partial without
        /// a model and with a model-level error.
        /// </summary>
        [Authorize(Policy = "DynamicPermission")]
        [DisplayName($"حذف لینک")]
        public async Task<IActionResult> Delete(int id)
        {
            if (id == 0)
                ModelState.AddModelError(string.Empty, "خطا در خواندن داده ها");
            else
            {
                var localApplications = await _Context.LocalApplications
                   .FindAsync(id);
                if (localApplications == null)
                    ModelState.AddModelError(string.Empty, "خطا در خواندن داده ها");
                else return PartialView("_DeleteConfirmation", localApplications);
            }
            return PartialView("_DeleteConfirmation");
        }

        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> DeleteConfirmed(LocalApplications model)
        {
            // Only the key is taken from the posted model, and the record is reloaded from the
            // context.
            var localApplications = await _Context.LocalApplications
                .FindAsync(model.LocalAppID);
            if (localApplications != null)
            {
                _Context.LocalApplications
                    .Remove(localApplications);
                // The logo file is removed only after the database delete has been saved, using
                // the image name read before removal.
                await _Context.SaveChangesAsync();
                (_env.WebRootPath + "/CacheFiles/localAppLogos/" + localApplications.ImageName)
                    .DeleteFile();
                TempData["notification"] = "حذف انجام شد";
            }
            // Passes the removed entity back to the partial, or null when no record matched the
            // key.
            return PartialView("_DeleteConfirmation", localApplications);
        }
        #endregion

        /// <summary>
        /// Uses synchronous Find, which checks tracked entities before querying.
        /// </summary>
        private bool LocalApplicationsExists(int id)
        {
            if (_Context.LocalApplications.Find(id) != null) return true; else return false;
        }
    }
}
