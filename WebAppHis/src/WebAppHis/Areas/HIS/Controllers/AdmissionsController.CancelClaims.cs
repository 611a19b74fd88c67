/*
 * Handles admission cancellation and admin lookups. The Rasa and Jafam cancel actions each come as
 * a GET that loads an admission into a WebServiceCancelClaimViewmodel and a POST that calls an
 * external service. When that call succeeds, the POST clears the claim number and marks the
 * admission inactive. The JSON helpers feed location, service and provider lists to the page.
 * ChangeAllInsuranceNo copies one insurance number onto every matching active admission of a
 * patient. All actions read and write through the shared _context, and the cancel and debt paths
 * also use the parent location held in the session.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Common;
using Common.Attributes;
using Common.Utilities;
using Entities.HIS;
using Service;
using Service.BmiHealthService;
using Service.HealthCareServices;
using Service.HisRepository.Interfaces;
using ViewModels.HIS;

namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class AdmissionsController : BaseHisController
    {

        
        /// <summary>
        /// Shows the Rasa cancel form for one admission. An id of 0, an unknown admission, or an
        /// admission with no claim number on either insurer each return an empty view model with a
        /// model error.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> RasaCancelClaim(long id)
        {
            // Both cancel flows render the same _RasaCancelClaim view, and each passes the current
            // action name to it through ViewBag.
            ViewBag.ActionName = ControllerContext.RouteData.Values["action"]?.ToString();
            if (id == 0)
            {
                ModelState.AddModelError("", "بیمار را انتخاب نمایید");
                return View("_RasaCancelClaim", new ViewModels.HealthCareServiceViewModels.WebServiceCancelClaimViewmodel());
            }

            var model = await _context.Admissions
                .Include(i => i.Patients)
                .Include(i => i.Insurers)
                .Include(i => i.Insurers2)
                .FirstOrDefaultAsync(f => f.Id == id);

            if (model == null)
            {
                ModelState.AddModelError("", "داده های بیمار معتبر نیستند");
                return View("_RasaCancelClaim", new ViewModels.HealthCareServiceViewModels.WebServiceCancelClaimViewmodel());
            }

            // Only null blocks the cancel here, so an empty claim number string still reaches the
            // form.
            if (model.Insurer1ClaimNumber == null && model.Insurer2ClaimNumber == null)
            {
                ModelState.AddModelError("", "شماره پرونده رسا برای بیمار ثبت نشده است / امکان لغو وجود ندارد");
                return View("_RasaCancelClaim", new ViewModels.HealthCareServiceViewModels.WebServiceCancelClaimViewmodel());
            }
            
            // FullName joins first and last name with " - ", and the entry date is converted to
            // the Shamsi calendar.
            var vm = new ViewModels.HealthCareServiceViewModels.WebServiceCancelClaimViewmodel()
            {
                AdmissionId = model.Id,
                NationalCode = model.Patients.NationalCode,
                FullName = (model.Patients.FirstName + " - " + model.Patients.LastName),
                PersianDateIn = model.InsertDate.ConvertMiladiToShamsi(""),
                Title = "لغو پرونده رسا !"
            };

            return View("_RasaCancelClaim", vm);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> RasaCancelClaim( ViewModels.HealthCareServiceViewModels.WebServiceCancelClaimViewmodel vm)
        {
            // Unlike the GET, this returns the posted view model on every error path, so the
            // user's cause and description are kept.
            ViewBag.ActionName = ControllerContext.RouteData.Values["action"]?.ToString();
            if (vm.AdmissionId == 0)
            {
                ModelState.AddModelError("", "داده های بیمار معتبر نیستند");
                return View("_RasaCancelClaim", vm);
            }

            if (!ModelState.IsValid)
            {
                return View("_RasaCancelClaim",vm);
            }

            // Both insurers are included because their web service types are read below. Patients
            // is not needed on this path.
            var model = await _context.Admissions
                .Include(i => i.Insurers)
                .Include(i => i.Insurers2)
                .FirstOrDefaultAsync(f => f.Id == vm.AdmissionId);

            if (model == null)
            {
                ModelState.AddModelError("", "داده های بیمار معتبر نیستند");
                return View("_RasaCancelClaim", vm);
            }
            var plid = GetParentLocationIdFromSession();


            string rasaClaimNumber = "";
            int insurerId = 1;
            // Defaults to no claim number and insurer 1 when neither insurer is Rasa, and the
            // service is then called with an empty claim number. If both are Rasa, the second
            // block wins: insurer 2's claim number and id are sent, but both claim numbers are
            // nulled on the entity.
            if (model.Insurers.InsuranceWebServiceType ==InsuranceWebServiceType.Rasa)
            {
                rasaClaimNumber = model.Insurer1ClaimNumber;
                model.Insurer1ClaimNumber = null;
                insurerId = model.InsurerID ?? 1;
            }
            // Insurers2 may be null, so the null-conditional makes the comparison false rather
            // than throwing. Insurers is dereferenced directly and must have loaded.
            if (model.Insurers2?.InsuranceWebServiceType ==InsuranceWebServiceType.Rasa)
            {
                rasaClaimNumber = model.Insurer2ClaimNumber;
                model.Insurer2ClaimNumber = null;
                insurerId = model.InsurerID2 ?? 1;
            }

            var dayModel = new ViewModels.HealthCareServiceViewModels.WebServiceCancelClaimViewmodel(rasaClaimNumber,
               vm.CancelCauseId, vm.Description, "ابطال پرونده رسا", insurerId);
            dayModel.ParentLocationId = plid;

            // The nulled claim numbers and IsActive = false are persisted only when the service
            // returns true. On false the tracked changes are not saved by this action.
            var rasa = await _healthCare.RasaCancelClaim(dayModel);
            if (rasa)
            {
                model.IsActive = false;
                await _context.UpdateAsync(model);
                return View("_RasaCancelClaim", vm);
            }
            ModelState.AddModelError("", "ابطال پرونده انجام نشد");
            return View("_RasaCancelClaim",vm);

        }

        
        /// <summary>
        /// Jafam cancellation reuses the Rasa view. Only the primary insurer is checked: it needs a
        /// claim number, and its web service type must be Jafam.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> JafamCancelClaim(long id)
        {
            ViewBag.ActionName = ControllerContext.RouteData.Values["action"]?.ToString();
            if (id == 0)
            {
                ModelState.AddModelError("", "بیمار را انتخاب نمایید");
                return View("_RasaCancelClaim", new ViewModels.HealthCareServiceViewModels.WebServiceCancelClaimViewmodel());
            }

            var model = await _context.Admissions
                .Include(i => i.Patients)
                .Include(i => i.Insurers)
                .FirstOrDefaultAsync(f => f.Id == id);

            if (model == null)
            {
                ModelState.AddModelError("", "داده های بیمار معتبر نیستند");
                return View("_RasaCancelClaim", new ViewModels.HealthCareServiceViewModels.WebServiceCancelClaimViewmodel());
            }

            if (model.Insurer1ClaimNumber == null)
            {
                ModelState.AddModelError("", "شماره پرونده 'جافام' برای بیمار ثبت نشده است / امکان لغو وجود ندارد");
                return View("_RasaCancelClaim", new ViewModels.HealthCareServiceViewModels.WebServiceCancelClaimViewmodel());

            }
            if (model.Insurers.InsuranceWebServiceType != InsuranceWebServiceType.Jafam)
            {
                ModelState.AddModelError("", "این مراجعه در سرویس جافام نیست/ امکان لغو وجود ندارد");
                return View("_RasaCancelClaim", new ViewModels.HealthCareServiceViewModels.WebServiceCancelClaimViewmodel());
            }
            var vm = new ViewModels.HealthCareServiceViewModels.WebServiceCancelClaimViewmodel()
            {
                AdmissionId = model.Id,
                NationalCode = model.Patients.NationalCode,
                FullName = (model.Patients.FirstName + " - " + model.Patients.LastName),
                PersianDateIn = model.InsertDate.ConvertMiladiToShamsi(""),
                Title = "ابطال پرونده در جافام"
            };

            return View("_RasaCancelClaim", vm);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> JafamCancelClaim(ViewModels.HealthCareServiceViewModels.WebServiceCancelClaimViewmodel vm)
        {
            ViewBag.ActionName = ControllerContext.RouteData.Values["action"]?.ToString();
            if (vm.AdmissionId == 0)
            {
                ModelState.AddModelError("", "داده های بیمار معتبر نیستند");
                return View("_RasaCancelClaim", vm);
            }

            if (!ModelState.IsValid)
            {
                return View("_RasaCancelClaim", vm);
            }

            // FindAsync loads the bare admission with no includes, because only InsurerID,
            // PrescriptionCode and Insurer1ClaimNumber are read.
            var model = await _context.Admissions.FindAsync(vm.AdmissionId);

            if (model == null)
            {
                ModelState.AddModelError("", "داده های بیمار معتبر نیستند");
                return View("_RasaCancelClaim", vm);
            }

            // A null result from HasWebService means no web service is set up for the primary
            // insurer, which defaults to id 1 when null. These error paths return PartialView,
            // while the checks above return View.
            var bmiService = await HasWebService(model.InsurerID??1);

            if (bmiService == null)
            {
                ModelState.AddModelError("", " وب سرویس بانک ملی فعال نیست ");
                return PartialView("_RasaCancelClaim", vm);
            }
            // The client is built from the stored credentials. BmiLocationCode is cast to int, so
            // it must be non-null and fit in an int.
            var apiClient = new ApiClient(bmiService.WebServiceEconomicCode, bmiService.WebServiceUserName, bmiService.WebServicePassword, (int)bmiService.BmiLocationCode, 0);

            // The stored claim number carries a "جافام : " label, which is stripped before
            // sending. An IsSuccess of 0 means success, and any other value puts the service
            // message into ModelState.
            var webService = _bmiRepository.DeletePrescription(apiClient, model.PrescriptionCode, model.Insurer1ClaimNumber?.Replace("جافام : ", ""));
            if (webService.IsSuccess != 0) ModelState.AddModelError("", webService.Message);
            else
            {
                model.Insurer1ClaimNumber = null;
                model.IsActive = false;
                await _context.UpdateAsync(model);
            }
            return PartialView("_RasaCancelClaim", vm);
        }

        /// <summary>
        /// Returns the patient's outstanding debt as computed by the billing account service,
        /// scoped to the session's parent location and this admission.
        /// </summary>
        private async Task<decimal> CheckIndebtedPatient(string nationalCode, long admissionId)
        {
            var model = await _billingAccount.CheckIndebtedPatientByNationalCode(nationalCode, GetParentLocationIdFromSession(), admissionId);
            return model;
        }
     
        #region [- AjaxJsonresult -]

        /// <summary>
        /// Lists active child locations of the given parent, ordered by name. With emptyBeds null
        /// the Id &gt; 0 filter keeps every row. Any non-null value, whatever its number, keeps
        /// only locations whose BedStatusType is null or 0.
        /// </summary>
        public async Task<string> GetLocationsJson(int id, int? emptyBeds)
        {
            var model = await _context.Locations
                .Where(w => w.ParentLocationID == id)
                .Where(w => w.IsActive)
                .Where(w => emptyBeds == null ? w.Id > 0 : (w.BedStatusType ?? 0) == 0)
                .Select(s => new ViewModels.Location.LocationNameViewmodel()
                {
                    LocationId = s.Id,
                    LocationName = s.LocationName
                }).OrderBy(o => o.LocationName)
                .ToListAsync();

            return System.Text.Json.JsonSerializer.Serialize(model);
        }

        /// <summary>
        /// Returns every service event of the admission in a { total, rows } shape, where total is
        /// the row count.
        /// </summary>
        public async Task<JsonResult> AdmissionServicesList(long admissionId)
        {
            var model = await _context.ServiceEvents.Where(w => w.AdmissionId == admissionId).ToListAsync();
            var total = model.Count;
            return Json(new { total = total, rows = model });
        }

        /// <summary>
        /// A roleId of 0 serializes one empty PersonFullName object rather than an array. Ids 1 to
        /// 99 return the location's doctors. Ids of 100 and above return users linked to the
        /// location whose ServicesEventRoleId equals roleId, formatted as "LastName FirstName".
        /// </summary>
        public async Task<string> GetProvidersForInpatientServiceJson(int roleId,int locationId)
        {
            if (roleId == 0)
            {
                return System.Text.Json.JsonSerializer.Serialize(new Entities.Person.PersonFullName());
            }

            if (roleId < 100)
            {
                var doctors = await GetDoctors(locationId);

                return System.Text.Json.JsonSerializer.Serialize(doctors);
            }
            else
            {
                var provider = await _context.LocationsProviderUsers
                    .Where(w => w.LocationId == locationId)
                    .Include(i => i.User).Where(w => w.User.ServicesEventRoleId == roleId).Select(s => new Entities.Person.PersonFullName()
                    {
                        PersonId = s.UserID,
                        FullName = s.User.LastName + " " + s.User.FirstName
                    }).ToListAsync();

                return System.Text.Json.JsonSerializer.Serialize(provider);
            }
        }

        #endregion

        #region[- Change [All]Patiens Insurances -]

        /// <summary>
        /// تغییر شماره بیمه برای تمام مراجعاتی که هنوز ترخیص نشده اند
        /// </summary>
        [HttpGet]
        [DisplayName("تغییر شماره بیمه کل مراجعات یک بیمار")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> ChangeAllInsuranceNo(long id)
        {
            // Matches only an active admission whose patient's national code is not "0000000000".
            // Otherwise the result is null and the form is shown empty with an error.
            var model = await _context.Admissions.Where(f => f.Id == id)
                .Include(i => i.Patients)
                .Include(i => i.Insurers)
                .Where(w => w.Patients.NationalCode!= "0000000000")
                .Where(w => w.IsActive)
                .Select(s => new ViewModels.HIS.HisAdmin.ChangeAllAdmissionPatientInsuranceNo()
                {
                    NationalCode = s.Patients.NationalCode,
                    FullName = s.Patients.LastName + " " + s.Patients.FirstName,
                    PatientID = s.PatientID,
                    InsuranceNo = s.InsuranceNo,
                    InsurerId = s.InsurerID ?? 1,
                    InsurerName1 = s.Insurers.InsurerName,
                    AdmissionId = s.Id
                })
                .FirstOrDefaultAsync();

            if (model != null) return PartialView("_ChangeAllInsuranceNo", model);
            ModelState.AddModelError("", "بیمار بدون کد ملی یا بیمه ناشناخته است");
            return PartialView("_ChangeAllInsuranceNo", new ViewModels.HIS.HisAdmin.ChangeAllAdmissionPatientInsuranceNo());
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> ChangeAllInsuranceNo(ViewModels.HIS.HisAdmin.ChangeAllAdmissionPatientInsuranceNo vm)
        {
            // A missing patient is rejected. Insurer 1, the same default that InsurerID falls back
            // to when it is null, is also refused.
            if (vm.PatientID == 0)
            {
                ModelState.AddModelError("", "بیمار شناسایی نشد");
                return PartialView("_ChangeAllInsuranceNo", vm);
            }

            if (vm.InsurerId == 1)
            {
                ModelState.AddModelError("", "بیمه آزاد قابل بروزرسانی نیست");
                return PartialView("_ChangeAllInsuranceNo", vm);
            }

            if (ModelState.IsValid)
            {
                // Updates every active admission of the patient whose primary insurer equals the
                // posted InsurerId, not just the admission that opened the form. For example, with
                // three active admissions of which two use insurer 5, posting insurer 5 updates
                // those two. The second insurer is never considered.
                var model = await _context.Admissions
                    .Where(w => w.PatientID == vm.PatientID)
                    .Where(w => w.IsActive)
                    .Where(w => w.InsurerID ==vm.InsurerId)
                    .Include(i => i.Patients).Where(w=>w.Patients.NationalCode!= "0000000000").ToListAsync();

                // When nothing matches, nothing is saved and the view returns with no message.
                if (model.Any())
				{
					model.ForEach(f => f.InsuranceNo = vm.InsuranceNo);
                    // Each updated admission is stamped with this action's name before the single
                    // SaveChangesAsync.
                    model.ForEach(f => f.ActionName = ControllerContext.RouteData.Values["action"]?.ToString());

					_context.UpdateRange(model);
					await _context.SaveChangesAsync();
				}
			}
            return PartialView("_ChangeAllInsuranceNo", vm);
        }

        
        #endregion
    }
}
