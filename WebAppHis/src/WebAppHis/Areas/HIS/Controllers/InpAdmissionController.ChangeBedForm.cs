/*
 * Builds the bed-change form for an inpatient admission. The GET action finds the admission's
 * newest ward stay to show the patient and their current bed, room and ward. It then lists empty
 * beds under the unit stored in the session. Wards that hold those beds go into ViewData as a
 * drop-down. Every path returns the "_ChangeBed" partial view, except when the admission has no
 * stay at all.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Transactions;
using Entities.BaseEntities;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using ViewModels.HIS;
using ViewModels.HIS.HisAdmin;
using static Entities.HIS.InsurerType;


namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class InpAdmissionController : BaseHisController
    {
     
        /// <summary>
        /// The id is the admission id, since the query below filters ward details by AdmissionId.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> ChangeBed(long id)
        {
            // A zero id stops before any query runs and returns an empty form.
            if (id==0)
            {
                // The empty key makes this a model-level error rather than one tied to a field.
                ModelState.AddModelError("","لطفا یک بیمار انتخاب نمایید");
                return PartialView("_ChangeBed", new AdmissionChangeBedViewmodel());
            }
            // Current bed, room and ward names are read by walking up the same bed, room, ward
            // chain, from the newest stay.
            var vm = await _context.AdmissionWardDetail.Where(w=> w.AdmissionId == id).Include(i=>i.Admission).ThenInclude(t=>t.Patients)
                .Include(i=>i.Beds).ThenInclude(i=>i.Parent).ThenInclude(t=>t.Parent).ThenInclude(t=>t.Parent)
                .OrderByDescending(o => o.StartDate)
                .Select(s=> new AdmissionChangeBedViewmodel()
                {
                    Id = s.Id,
                    AdmissionId =s.AdmissionId,
                    WardId = s.Admission.LocationID,
                    RoomId = s.Beds.ParentLocationID??1,
                    BedId = s.BedId,
                    NationalCode = s.Admission.Patients.NationalCode,
                    FullName = s.Admission.Patients.NationalCode == "0000000000" ? "  ***  / " + s.Admission.UnknownPatientName :  s.Admission.Patients.LastName + " - " + s.Admission.Patients.FirstName,
                    PatientID = s.Admission.PatientID,
                    LastBedName = s.Beds.LocationName,
                    LastRoomName = s.Beds.Parent.LocationName,
                    LastWardName = s.Beds.Parent.Parent.LocationName
                }).FirstOrDefaultAsync();

            // FirstOrDefaultAsync yields null when the admission has no ward detail rows, so a
            // missing or unplaced admission gives 404.
            if (vm == null)
            {
                return NotFound();
            }

            // If no unit matches this session value, the bed query returns nothing and the
            // no-empty-beds branch below handles it.
            var plid = GetParentLocationIdFromSession();
            // Free beds are those under the session's unit, found by walking bed, then room, then
            // ward, then unit. Only beds that are Empty and of Bed type are listed.
            var beds = await _context.Locations.Where(w => w.Parent.Parent.ParentLocationID == plid)
                .Where(w => w.BedStatusType == BedStatusType.Empty)
                .Where(w => w.LocationReceptionType == LocationReceptionType.Bed)
                .Include(i => i.Parent)
                .ThenInclude(t => t.Parent)
                .Select(s => new
                {
                   BedId = s.Id,
                   BedName = s.LocationName ,
                   WardName = s.Parent.Parent.LocationName ,
                   WardId = s.Parent.Parent.Id,
                   EnableSaveRelatedAdmissionInfo = s.Parent.EnableSaveRelatedAdmissionInfo,
                   RoomId = s.ParentLocationID,
                   RoomName = s.Parent.LocationName ,
                   ParentLocationId = s.Parent.Parent.ParentLocationID
                }).ToListAsync();

            // When no bed is free, the form comes back empty and no ward list is set in ViewData.
            if (!beds.Any())
            {
                ModelState.AddModelError("","تخت خالی وجود ندارد");
                return PartialView("_ChangeBed",new AdmissionChangeBedViewmodel());
            }
            
            // Distinct on an anonymous type compares WardId, WardName and
            // EnableSaveRelatedAdmissionInfo by value. Two free beds in the same ward therefore
            // give one entry. The same ward would still appear twice if its rooms differed in that
            // flag.
            var wards = beds
                .Select(s => new
                {
                   s.WardId,
                   s.WardName,
                   s.EnableSaveRelatedAdmissionInfo
                })
                .Distinct()
                .ToList();
            
            // Only wards go to the view, with WardId as the value and WardName as the text. Rooms
            // and beds are not supplied here.
            ViewData["WardId"] = new SelectList(wards, "WardId", "WardName");
            
            // A new model carries only display data and the current bed as LastBedId. Id, WardId,
            // RoomId and BedId stay at their defaults, so nothing is preselected.
            var vm2 = new AdmissionChangeBedViewmodel()
            {
                NationalCode = vm.NationalCode,
                FullName = vm.FullName,
                PatientID = vm.PatientID,
                AdmissionId = vm.AdmissionId,
                LastBedName = vm.LastBedName,
                LastRoomName = vm.LastRoomName,
                LastWardName = vm.LastWardName,
                UnknownPatientName = vm.UnknownPatientName,
                LastBedId = vm.BedId
            };

            return PartialView("_ChangeBed", vm2);
        }
    }
}
