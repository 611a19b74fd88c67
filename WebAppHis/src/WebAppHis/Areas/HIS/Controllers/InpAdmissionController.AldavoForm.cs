/*
 * Builds the inpatient admission form as a partial view. It reads empty bed locations and reduces
 * them to their wards, fills ViewData dropdowns for ward, primary and secondary insurer, doctor,
 * Janbaz office, family relation and admission reason, then seeds a view model with the location
 * ids.
 */
using AutoMapper;
using Common;
using Common.Utilities;
using Data;
using Entities;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using Entities.HIS;
using ViewModels.HIS;

namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class InpAdmissionController : BaseHisController
    {

        public async Task<IActionResult> _CreateAldavo(int locationId)
        {
            var locationid = locationId;

            // The parent location comes from session, while locationId filters only the doctors
            // and admission reasons; the bed query below does not use either.
            var parentLocationId = GetParentLocationIdFromSession();

            //بخش بستری//
            var query = _context.Locations.Where(w => (w.BedStatusType ?? BedStatusType.Empty) == BedStatusType.Empty)
             .Where(w => w.LocationReceptionType == LocationReceptionType.Bed)
             .Include(i => i.Parent).ThenInclude(t => t.Parent);

            // Each bed's room is its Parent and its ward is the grandparent, but the flag is read
            // from the room.
            var wardList = await query.Select(s => new
            {
                BedId = s.Id,
                BedName = s.LocationName,
                RoomId = s.ParentLocationID,
                RoomName = s.Parent.LocationName,
                WardName = s.Parent.Parent.LocationName,
                WardId = s.Parent.Parent.Id,
                EnableSaveRelatedAdmissionInfo = s.Parent.EnableSaveRelatedAdmissionInfo
            }).ToListAsync();

            // Distinct compares all three properties by value, so ward 5 with one room flagged
            // true and one flagged false yields two entries for ward 5.
            var result = wardList.Select(s => new { s.WardId, s.WardName, s.EnableSaveRelatedAdmissionInfo }).Distinct().ToList();

            // With no free bed the error is recorded, but the view still renders with an empty
            // ward list.
            if (!result.Any())
            {
                ModelState.AddModelError("", "بخش بستری تعریف نشده است");
            }

            ViewData["WardId"] = new SelectList(result, "WardId", "WardName");

            //----------------------------------------------//

            //بیمه//
            var lstInsurer = await GetInsurersAsync();

            var links = lstInsurer.Where(w => w.InsurerType == InsurerType.Primary || w.InsurerType == InsurerType.Both);
            // Insurers of type Both appear in both lists, and the one with Id 1, if present, is
            // preselected.
            ViewData["InsurerID"] = new SelectList(links, "Id", "InsurerName", 1);

            var links2 = lstInsurer.Where(w => w.InsurerType == InsurerType.Secondary || w.InsurerType == InsurerType.Both);
            ViewData["InsurerID2"] = new SelectList(links2, "Id", "InsurerName");

            //-----------------------------------------------//

            //پزشک//
            ViewData["DoctorID"] = new SelectList(await GetDoctors(locationid), "Id", "FullName");

            //-----------------------------------------------//

            //JanbazOffice//
            ViewData["JanbazOffice"] = new SelectList(await GetJanbazOfficeAsync(), "Id", "JanbazOfficeName");

            //------------------------------------------------//

            //Relation//
            ViewData["RelationId"] = new SelectList(await GetFamilyRelation(), "Id", "RelationName");

            //-------------------------------------------------//

            //علت بستری//
            ViewData["ReasonID"] = new SelectList(await _context.AdmissionReasons
                .Where(w => w.LocationID == locationid)
                .ToListAsync(), "Id", "ReasonName");

            //-----------------------------------------------------//

            var vm = new AdmissionInpatientViewmodel
            {
                LocationId = locationid,
                EnableSaveRelatedAdmissionInfo = result.FirstOrDefault()?.EnableSaveRelatedAdmissionInfo ?? false,
                ParentLocationId = parentLocationId,
                locationReceptionType = LocationReceptionType.Ward
            };

            // The flag comes from the first distinct ward entry, or false when there are none.
            return PartialView("_CreateAldavo", vm);
        }
    }
}
