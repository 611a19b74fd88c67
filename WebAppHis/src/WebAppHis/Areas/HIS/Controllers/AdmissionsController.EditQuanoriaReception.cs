/*
 * Builds the edit form for the doctor and reason of an existing admission at a chosen location.
 * The location is checked first, then the admission is projected into
 * EditQuanoriaReceptionViewmodel, and dropdown lists for doctors and reasons are loaded into
 * ViewData before the _EditQuanoriaReception partial view is returned.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Mvc.Rendering;
using Entities.HIS;
using ViewModels.HIS;
using Common;
using Data;
using Entities;
using RestSharp;
using AutoMapper;
using System.Net.NetworkInformation;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.SignalR;
using ControllerBase = Microsoft.AspNetCore.Mvc.ControllerBase;
using Microsoft.AspNetCore.Mvc.Formatters;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Configuration;

namespace WebAppHis.Areas.HIS.Controllers;

public partial class AdmissionsController : BaseHisController
{
    public async Task<IActionResult> AjaxEditQuanoriaReception(long id, int locationId)
    {
        // The error is recorded but execution continues, so an id of 0 still goes through the
        // location check and the admission lookup.
        if (id == 0)
            ModelState.AddModelError("", "خطا در خواندن داده ها. مجدد پذیرش نمایید.");

        if (locationId == 0)
            return RedirectToAction(nameof(OutPatientAdmission), new { message = "لطفا مکان مراجعه را انتخاب نمایید" });

        // A missing location id and an unknown location both send the user back to
        // OutPatientAdmission with the same message.
        var location = await _context.Locations.SingleOrDefaultAsync(f => f.Id == locationId);
        if (location == null)
            return RedirectToAction(nameof(OutPatientAdmission), new { message = "لطفا مکان مراجعه را انتخاب نمایید" });

        // Read-only projection; the patient's name is shown as "LastName - FirstName".
        var model = await _context.Admissions.AsNoTracking().Include(i => i.Patients)
            .Where(w => w.Id == id).Select(s =>
                new EditQuanoriaReceptionViewmodel()
                {
                    AdmissionId = s.Id,
                    FullName = s.Patients.LastName + " - " + s.Patients.FirstName,
                    LocationId = s.LocationID,
                    DoctorId = s.DoctorID,
                    ReasonId = s.AdmissionReasonID,
                }).FirstOrDefaultAsync();
        if (model == null)
            return NotFound();

        // Doctors are listed for the requested locationId, not for the LocationId stored on the
        // admission.
        ViewData["DoctorID"] = new SelectList(await GetDoctors(locationId), "Id", "FullName");

        // Only active reasons are listed, most-used first and then by name. For example, A and B
        // with 5 admissions each and C with none give the order A, B, C, and the admission's
        // current reason is preselected.
        ViewData["ReasonID"] = new SelectList(await _context.AdmissionReasons.Where(w => w.IsActive)
            .Include(i => i.Admissions).Select(s =>
                new
                {
                    s.Id,
                    s.ReasonName,
                    Counter = s.Admissions.Any() ? s.Admissions.Count() : 0
                }).OrderByDescending(o => o.Counter).ThenBy(o => o.ReasonName)
            .ToListAsync(), "Id", "ReasonName", model.ReasonId);

        return PartialView("_EditQuanoriaReception", model);
    }
}
