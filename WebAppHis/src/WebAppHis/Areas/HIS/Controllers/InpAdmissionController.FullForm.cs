/*
 * Prepares the full inpatient admission form as a partial view. It loads Bed-type locations whose
 * BedStatusType is null or 0, along with their room and ward, and derives the ward list from them.
 * It then fills ViewData select lists for wards, insurers, doctors, the JanbazOffice list, family
 * relations and admission reasons, and returns a view model seeded with the requested location and
 * the session's parent location. The view reads these ViewData keys by name, so renaming a key
 * breaks the matching dropdown.
 */
using Data;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Stimulsoft.Report.Mvc;
using System;
using System.Collections.Immutable;
using System.Linq;
using System.Threading.Tasks;
using ViewModels.HIS;
using ViewModels.HIS.HisAdmin;
using ViewModels.Location;

namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class InpAdmissionController : BaseHisController
    {
        public async Task<IActionResult> _CreateFull(int locationId)
        {
            // The room is the bed's parent and the ward is the parent's parent, so a bed must sit
            // two levels below its ward to supply WardId and WardName.
            var adtResponses = await _context.Locations.Where(w => (w.BedStatusType ?? 0) == 0)
            .Where(w => w.LocationReceptionType == LocationReceptionType.Bed).Include(i => i.Parent).ThenInclude(t => t.Parent)
           .Select(s => new { BedId = s.Id, BedName = s.LocationName, RoomId = s.ParentLocationID, RoomName = s.Parent.LocationName, WardName = s.Parent.Parent.LocationName, WardId = s.Parent.Parent.Id, s.Parent.EnableSaveRelatedAdmissionInfo }).ToListAsync();

            // get  ward
            var wards =
                adtResponses
                .Select(s => new { s.WardId, s.WardName, s.EnableSaveRelatedAdmissionInfo }).Distinct().ToList();

            // Distinct compares every projected field, so a ward appears once for each distinct
            // EnableSaveRelatedAdmissionInfo value among its rooms. With no matching beds the list
            // is empty and a model error is added, but the form is still returned.
            if (!wards.Any())
                ModelState.AddModelError("", "بخش بستری تعریف نشده است");

            this.ViewData["WardId"] = new SelectList(wards, "WardId", "WardName");
            // get insurerID

            var parentLocationId = GetParentLocationIdFromSession();

           var Insurers = await GetInsurersAsync();


            // The primary list offers Primary or Both insurers and preselects value 1. The
            // secondary list offers Secondary or Both with no preselection, so a Both insurer
            // appears in each list.
            this.ViewData["InsurerID"] = new SelectList(Insurers.Where(w => w.InsurerType == InsurerType.Primary || w.InsurerType == InsurerType.Both), "Id", "InsurerName", 1);
            this.ViewData["InsurerID2"] = new SelectList(Insurers.Where(w => w.InsurerType == InsurerType.Secondary || w.InsurerType == InsurerType.Both), "Id", "InsurerName");

            // get doctor 
            var doctors = await GetDoctors(locationId);
            this.ViewData["DoctorID"] = new SelectList(doctors, "Id", "FullName");

            // get janbaz office
            var janbazOffice =await GetJanbazOfficeAsync();
            this.ViewData["JanbazOffice"] = new SelectList(janbazOffice, "Id", "JanbazOfficeName");

            var FamilyRelation = await GetFamilyRelation();

            this.ViewData["RelationId"] = new SelectList(FamilyRelation , "Id", "RelationName");

            // get admssion reason
            this.ViewData["ReasonID"] = new SelectList(await _context.AdmissionReasons.Where(w => w.LocationID == locationId).ToListAsync(),
                "Id", "ReasonName");

            var admissionInpatientViewmodel = new AdmissionInpatientViewmodel();
            admissionInpatientViewmodel.LocationId = locationId;
            // Taken from the first ward found, not from the ward the user later picks. It is false
            // when no beds matched.
            admissionInpatientViewmodel.EnableSaveRelatedAdmissionInfo = wards.FirstOrDefault()?.EnableSaveRelatedAdmissionInfo ?? false;
            admissionInpatientViewmodel.ParentLocationId = parentLocationId;
            admissionInpatientViewmodel.locationReceptionType = default;

            return PartialView("_CreateFull", admissionInpatientViewmodel);
        }
    }
}
