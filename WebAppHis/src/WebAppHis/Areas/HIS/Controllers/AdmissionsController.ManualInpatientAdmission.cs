/*
 * Shows the manual inpatient admission form for a location. The location is loaded by id and
 * checked first; then the view gets two dropdowns and a prefilled view model, and the partial view
 * "CreateMatabQuanoria" is returned.
 */
using Coravel;
using Entities.HIS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using AutoMapper;
using Common.Attributes;
using Common.Utilities;
using Data;
using Entities.LocationsEntities;
using Entities.Person;
using ViewModels.HIS;
using ViewModels.HIS.Views;

namespace WebAppHis.Areas.HIS.Controllers
{
    #region اطلاعات بستری دستی

    public partial class AdmissionsController : BaseHisController
    {
        public async Task<IActionResult> ManualInpatientAdmission(int id)
        {
            // Three guards send the user back to OutPatientAdmission with the same message: a zero
            // id, an unknown location, or a location that is not Quanoria.
            if (id == 0)
            {
                return RedirectToAction("OutPatientAdmission", new { message = "لطفا مکان مراجعه را انتخاب نمایید" });
            }

            var locInfo = await _context.Locations.SingleOrDefaultAsync(f => f.Id == id);
            if (locInfo == null)
            {
                return RedirectToAction("OutPatientAdmission", new { message = "لطفا مکان مراجعه را انتخاب نمایید" });
            }

            if (locInfo.LocationReceptionType != LocationReceptionType.Quanoria)
            {
                return RedirectToAction("OutPatientAdmission", new { message = "لطفا مکان مراجعه را انتخاب نمایید" });
            }

            var userId = User?.Identity?.GetUserId();
            // Only doctor rows whose UserID equals the signed-in user's id are listed, so the
            // dropdown normally shows only the user's own doctor records. If there is no match,
            // the dropdown is empty.
            var doctorId = await _context.Doctors
                .Select(s => new { s.Id, Name = s.LastName + " " + s.FirstName + " " + s.RegisterationNo, UserId = s.UserID, FieldId = s.DoctorFieldId })
                .Where(w => w.UserId == userId).ToListAsync();

            ViewData["DoctorId"] = new SelectList(doctorId, "Id", "Name");
            // Only active reasons with a non-null, non-zero ReasonType are offered, sorted by
            // name.
            ViewData["ReasonID"] = new SelectList(await _context.AdmissionReasons.Where(w => w.IsActive)
                .Where(p => p.ReasonType != null && p.ReasonType.Value != 0)
                .OrderBy(o => o.ReasonName)
                .ToListAsync(), "Id", "ReasonName");

            // When the location has no default gender, Gender falls back to Female.
            var vm = new AdmissionQuanoriaViewModel(id, null, false)
            {
                ConsumerAdmissionReason = await GetConsumerAdmissionReason(6),
                Gender = locInfo.DefaultGenderType.GetValueOrDefault(GenderType.Female),
            };
            return PartialView("CreateMatabQuanoria", vm);
        }
    }

    #endregion

}
