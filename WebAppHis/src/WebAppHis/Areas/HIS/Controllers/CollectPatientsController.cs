/*
 * Serves a searchable, paged table of CollectPatients rows and edits their national codes, singly
 * or in groups. Index renders a shared table view that loads rows from GetData as JSON. Edit
 * copies one row into a PatientViewModel for the _Edit partial. Update writes the posted national
 * code back to that row and, when no Patient has that code yet, creates one with a PatientRecords
 * row for the session's parent location. Render and UpdateGroup give the same national code to
 * every row the user picked. All actions share the one injected PortalDbContext, which is also
 * handed to the base controller.
 */
using Common.Attributes;
using Common.Utilities;
using Data;
using Entities.HIS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Service.Contracts;
using System.ComponentModel;
using ViewModels.ReportRequiermentsViewModels;
using ViewModels.HIS;
using WebAppHis.Areas.VELTEVEX.Controllers;

namespace WebAppHis.Areas.HIS.Controllers
{
    [Area("HIS")]
    [DisplayName("مدیریت بیماران|مشاهده سوابق بیماران قدیمی")]
    public class CollectPatientsController : BaseVELTEVEXController
    {
        private readonly PortalDbContext _Context;
        private readonly ILogger<PatientsController> _logger;
        public CollectPatientsController(PortalDbContext Context, IApplicationUserManager usermanager, ILogger<PatientsController> logger) : base(usermanager, Context)
        {
            _Context = Context;
            _Context.CheckArgumentIsNull(nameof(_Context));
            _logger = logger;
            _logger.CheckArgumentIsNull(nameof(_logger));
        }
        // GET: HIS/CollectPatients
        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public IActionResult Index()
        {
            // Area and controller come from the current route, not literals, and are passed with
            // the class description of CollectPatients; the view reads this model from ViewBag.
            TableFieldsViewModel t = new TableFieldsViewModel(ControllerContext.RouteData.Values["area"]?.ToString(), ControllerContext.RouteData.Values["controller"]?.ToString(), typeof(Entities.HIS.CollectPatients).GetClassDescription(), 0, "", "", "_Table", "سوابق بیماران قدیمی ... برای جستجو حداقل 4 حرف وارد نمایید");
            ViewBag.TableFieldsViewModel = t;
            // A shared view name is used, so no view named after this action is needed.
            return View("IndexPublic1");
        }
        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort , int locationid)
        {

            List<CollectPatients> patients = new List<CollectPatients>();
            int total = 0;
            // Empty or whitespace input returns zero rows and a total of 0 without querying the
            // database.
            if (string.IsNullOrWhiteSpace(search))
			{
				search = "";
                return Json(new { totals = total, lists = patients });
			}
			;
            // One or two characters also return an empty result, so "ab" gives {totals:0,
            // lists:[]} while "abc" goes on to query.
            if (search.Length < 3)
            {
                return Json(new { totals = total, lists = patients });
            }
            // The length check above runs on the raw text; cleaning happens only after it.
            search = search.CleanString();
            // This unfiltered count also sizes the page when limit is 0, so a limit of 0 means no
            // page limit.
            total = await _Context.CollectPatients.CountAsync();
            if (limit == 0)
                limit = total;
            // A row matches when the text occurs inside the last name, record number, national
            // code or Janbaz code; results sort by last name, then first name, then newest
            // reception first. With offset 20 and limit 10 the matches ranked 21 to 30 come back.
            patients = await _Context.CollectPatients.AsNoTracking()
                    .Where(w => w.LastName.Contains(search) || w.RecordNo.Contains(search) || w.NationalCode.Contains(search) || w.JanbazCode.Contains(search))
                    .OrderBy(o => o.LastName).ThenBy(o => o.FirstName).ThenByDescending(o => o.ReceptionDate)
                    .Skip(offset).Take(limit)
                    .ToListAsync();
            // Replaces the unfiltered count with the number of matches, so the pager counts only
            // matching rows.
            if (search != "")
                total = await _Context.CollectPatients.CountAsync(w => w.LastName.Contains(search) || w.RecordNo.Contains(search) || w.NationalCode.Contains(search) || w.JanbazCode.Contains(search));
            // Row numbers continue from the offset: with offset 20 the rows get 21, 22 and so on,
            // matching their position across pages.
            foreach (var item in patients)
                item.Row = ++offset;
            return Json(new { totals = total, lists = patients });
        }
        [HttpGet]
        [DisplayName("ویرایش کد ملی بیمار")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Edit(int id)
        {
            // Id 0 is treated as no selection and answered with NotFound before any query.
            if (id == 0) return NotFound();
            int plid = GetParentLocationIdFromSession();
            // Read without tracking, since nothing from this row is saved here.
            var model = await _Context.CollectPatients.AsNoTracking().Where(w => w.BulkPatientId == id).FirstOrDefaultAsync();
            if (model == null) return NotFound();
            // PatientId carries the BulkPatientId so Update can find the same row again; the
            // stored birth date goes into PersianBirthDate unconverted.
            PatientViewModel vm = new PatientViewModel()
            {
                NationalCode = model.NationalCode,
                FirstName = model.FirstName,
                LastName = model.LastName,
                Address = model.Address,
                PersianBirthDate = model.BirthDate,
                FatherName = model.FatherName,
                Gender = model.Gender,
                HomeTel = model.HomeTel,
                gender = model.Gender.GetEnumDisplayName(),
                JanbazCode = model.JanbazCode,
                JanbazPercent = model.JanbazPercent,
                PatientId = model.BulkPatientId,
                PhoneNumber = model.PhoneNumber
                
            };
            
            return PartialView("_Edit", vm);
        }
        [HttpPost]
        [AjaxOnly]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Update(PatientViewModel viewmodel)
        {
            // The session's parent location becomes the LocationID of any PatientRecords row
            // created below.
            int plid = GetParentLocationIdFromSession();
            if (ModelState.IsValid)
            {
                // Loaded with tracking so the national code change below is saved.
                var model = await _Context.CollectPatients.FirstOrDefaultAsync(w => w.BulkPatientId == viewmodel.PatientId);
                if (model == null) return NotFound();
                
                try
                {
                    
                    // Only the national code is copied back to this row; the other posted fields
                    // are used only to build a new Patient.
                    model.NationalCode = viewmodel.NationalCode;
                    _Context.CollectPatients.Update(model);
                    // Saved before the Patient lookup, so the new code stays on this row even if
                    // creating the Patient fails.
                    await _Context.SaveChangesAsync();
                    // If a Patient already has this national code, nothing is created and only the
                    // notification is set.
                    var patient = await _Context.Patients.Where(w => w.NationalCode == viewmodel.NationalCode).FirstOrDefaultAsync();
                    if(patient == null)
                    {
                        
                        try
                        {
                            var records = new List<PatientRecords>();
                            // The new Patient is built from the posted form, not from the stored
                            // row, with one PatientRecords entry for the session's parent
                            // location.
                            var patientRecord = new PatientRecords()
                            {
                                NationalCode = viewmodel.NationalCode,
                                LocationID = plid,
                                IsActive = true
                            };
                            records.Add(patientRecord);
                            var pt = new Patient()
                            {
                                Address = viewmodel.Address,
                                HomeTel = viewmodel.HomeTel,
                                PhoneNumber = viewmodel.PhoneNumber,
                                BirthPlace = viewmodel.BirthPlace,
                                BirthDate = viewmodel.PersianBirthDate.ConvertShamsiToMiladi(),
                                Description = viewmodel.Description,
                                EducationLevel = viewmodel.EducationLevel,
                                FirstName = viewmodel.FirstName,
                                LastName = viewmodel.LastName,
                                FatherName = viewmodel.FatherName,
                                Gender = viewmodel.Gender,
                                NationalCode = viewmodel.NationalCode,
                                MaritalStatus = viewmodel.MaritalStatus,
                                JanbazCode = viewmodel.JanbazCode,
                                JanbazPercent = viewmodel.JanbazPercent,
                                PatientRecords = records,
                                FamillyRelationId = 1
                            };
                            await _Context.UpdateAsync(pt);
                        }
                        catch (Exception ex)
                        {
                            // A failure here is added to ModelState and logged with the row's id
                            // and code, while the earlier national code save stays committed.
                            ModelState.AddModelError("", ex.Message);
                            _logger.LogInformation("خطا در انتقال بیمار قدیمی {0} , nationalcode : {1}", model.BulkPatientId, model.NationalCode);
                        }
                        
                    }
                    // This message is set whether a Patient was found or created.
                    TempData["notification"] = "پرونده بیمار در صورت تکراری نبودن منتقل خواهد شد ";

                }
                catch (DbUpdateConcurrencyException ex)
                {
                    string message;

                    var exceptionMessage = ex.Message;
                    var idx = ex.Data;
                    // Only the one CollectPatients row has been changed at this point, so Single
                    // expects exactly one entry.
                    var entry = ex.Entries.Single();
                    var datavalue = await entry.GetDatabaseValuesAsync();


                    // No database values means the row was deleted meanwhile; otherwise another
                    // user changed it.
                    if (datavalue == null)
                    {
                        message = "ذخیره سازی انجام نشد . داده ها توسط کاربر دیگری حذف شده است.";
                        ModelState.AddModelError(string.Empty, message);
                        TempData["notification"] = message;
                    }
                    else
                    {
                        message = "ذخیره سازی انجام نشد. داده ها توسط کاربر دیگری در حال ویرایش است.";
                        ModelState.AddModelError(string.Empty, message);
                        TempData["notification"] = message;
                        // Dropping the posted RowVersion entry lets the re-rendered form take that
                        // value from the model, not the posted one.
                        ModelState.Remove("RowVersion");


                    }
                    _logger.LogInformation(model.JsonUtf8());
                }

            };

            // All paths except NotFound re-render _Edit with the posted view model, carrying any
            // ModelState errors.
            return PartialView("_Edit", viewmodel);
        }

        [HttpGet]
        public IActionResult Render()
        {
            CollectPatientsviewmodel vm = new CollectPatientsviewmodel();
            return View("_Render", vm);
        }
        [HttpPost]
        [AjaxOnly]
        [DisplayName("بروزرسانی گروهی کد ملی")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> UpdateGroup(String[] btSelectItem , CollectPatientsviewmodel vm)
        {
            // An empty selection only adds an error; nothing is queried or saved.
            if (btSelectItem.Count() == 0)
                ModelState.AddModelError(string.Empty, "هیچ بیماری برای بروزرسانی انتخاب نشده است.");
            else
            {
                var ids = new List<int>();
                foreach(var id in btSelectItem)
                {
                    // Each selected value must be an integer string; int.Parse throws on anything
                    // else.
                    ids.Add(int.Parse(id));
                }
                // Ids that match no row are skipped; every matching row gets the same national
                // code and is saved in one call.
                var model = _Context.CollectPatients.Where(w => ids.Contains(w.BulkPatientId)).ToList();
                model.ForEach(f => f.NationalCode = vm.NationalCode);
                _Context.CollectPatients.UpdateRange(model);
                await _Context.SaveChangesAsync();
                
                TempData["notification"] = "حذف گروهی اطلاعات با موفقیت انجام شد.";
            }
            // _Render is returned with no model, on success and on error alike.
            return PartialView("_Render");
        }
        
    }


}
