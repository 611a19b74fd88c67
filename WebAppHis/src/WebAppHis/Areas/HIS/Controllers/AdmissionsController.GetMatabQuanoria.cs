/*
 * Saves a posted clinic admission and returns the same partial form. The location is checked
 * first, and a missing or unknown location sends the user back to the admission page. A positive
 * admission id updates that existing record; otherwise a new admission is created together with a
 * service event. Validation errors and save failures fall through to refilling the doctor and
 * reason dropdowns before the form is re-rendered.
 */
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using RestSharp;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Linq.Expressions;
using System.Text.Json;
using ViewModels.HIS;
using WebAppHis.Areas.HIS.Models;
using WebAppHis.Areas.HIS.Models;
using DateTime = System.DateTime;

namespace WebAppHis.Areas.HIS.Controllers
{
	public partial class AdmissionsController : BaseHisController
	{

        [Route("GetMatabQuanoria")]
        [HttpPost]
        public async Task<IActionResult> GetMatabQuanoria(AdmissionQuanoriaViewModel vm, int locationId)
        {
			// A mismatch between the form's location and the route location only adds a model
			// error, so the save is skipped but the form is still redisplayed.
			if (vm.LocationId != locationId) { ModelState.AddModelError("", "خطا در خواندن داده ها. مجدد پذیرش نمایید."); }
			if (locationId == 0) return RedirectToAction("OutPatientAdmission", new AlertModel<string>("لطفا مکان مراجعه را انتخاب نمایید"));
			var locations = await _context.Locations.SingleOrDefaultAsync(f => f.Id == locationId);
			if (locations == null) return RedirectToAction("OutPatientAdmission", new AlertModel<string>("لطفا مکان مراجعه را انتخاب نمایید"));
			if (ModelState.IsValid)
			{
				try
				{
					if (vm.AdmissionId > 0)
					{
						var admission = await _context.Admissions.FindAsync(vm.AdmissionId);
						if (admission == null) return NotFound();
						admission.AdmissionReasonID = vm.ReasonId;

						// The turn number is recomputed only when the doctor changes, so keeping
						// the same doctor keeps the patient's place in the queue.
						if (admission.DoctorID != vm.DoctorId) admission.TurnNo = await GetTurnNo(vm.LocationId, vm.DoctorId);
						admission.DoctorID = vm.DoctorId;
						admission.ProviderID = vm.ProviderId;

						await _context.UpdateAsync(admission);
                    }
					else
					{
						var newAdmission = CreateMatabQuanoriaAdmissionEntity(vm);
						newAdmission.TurnNo = await GetTurnNo(vm.LocationId, vm.DoctorId);
						// The new admission is added through the service event's navigation
						// property, so one AddAsync tracks both records.
						var serviceEvent = new ServiceEvent
						{
							MasterServiceId = 1,
							TotalAmount = 0,
							Amount = 0,
							Admission = newAdmission,
							Qty = 1
						};
						await _context.AddAsync(serviceEvent);

						await _context.SaveChangesAsync();
						TempData["notification"] = "عملیات با موفقیت انجام شد.";
					}
					return PartialView("_CreateQuanoriaClinic", vm);
				}

				catch (Exception e)
				{
					TempData["notification"] = "پذیرش انجام نشد. خطا هنگام ذخیره سازی";
					// The error is kept in ModelState and execution continues below, so the form
					// comes back with its dropdowns filled.
					ModelState.AddModelError("", e.Message);
					_logger.LogError(e.Message + " " + e.Data);
				}

			}
			ViewData["TurnDoctorIDs"] = new SelectList(await GetDoctors(vm.LocationId), "Id", "FullName");

			// Reasons are sorted by how many admissions use them, with ties sorted by name, so the
			// most-used reasons appear first.
			ViewData["ReasonID"] = new SelectList(await _context.AdmissionReasons.Where(w => w.IsActive).Include(i => i.Admissions)
				.Select(s => new
				{
					s.Id,
					s.ReasonName,
					Counter = s.Admissions.Any() ? s.Admissions.Count() : 0
				}).OrderByDescending(o => o.Counter).ThenBy(o => o.ReasonName).ToListAsync(), "Id", "ReasonName", vm.ReasonId);

			return PartialView("_CreateQuanoriaClinic", vm);
		}
    }
}
