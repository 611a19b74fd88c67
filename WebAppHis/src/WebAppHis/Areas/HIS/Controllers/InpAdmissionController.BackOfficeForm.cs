/*
 * Builds the inpatient admission form, returned as the "_CreateQuanoria" partial view, in three
 * variants that differ in which beds they count and which dropdown lists they fill. Each action
 * reads the parent location id from the session and loads empty beds. It then climbs the location
 * tree from bed to room to ward and beyond, and keeps the beds whose top ancestor matches that id.
 * Those beds are reduced to distinct wards for the WardId list. The view model carries the
 * requested locationId and the session id, and its reception type is always Ward.
 */
using Data;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel;
using ViewModels.HIS;
using WebAppHis.Controllers;

namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class InpAdmissionController : BaseHisController
    {
        /// <summary>
        /// Fills the WardId, DoctorID and ReasonID lists; locationId only feeds the doctor lookup
        /// and the model.
        /// </summary>
        public async Task<IActionResult> Create(int locationId)
        {
            // This id scopes the ward list: only beds whose great-grandparent has this id survive
            // the filter below.
            var plid = GetParentLocationIdFromSession();


            #region WardId
            // The hierarchy here is bed, room (Parent), ward (Parent.Parent) and root
            // (Parent.Parent.Parent). A bed without a root gets RootParentId 0, so it is kept only
            // when plid is 0. Because the result is a projection, EF Core builds joins from the
            // navigations used in Select, and the Include chain does not shape the result.
            var wards = await _context.Locations.Where(w => w.BedStatusType == BedStatusType.Empty)
                .Where(w => w.LocationReceptionType == LocationReceptionType.Bed)
                .Include(i => i.Parent).ThenInclude(t => t.Parent).ThenInclude(t => t.Parent)
                .Select(s => new
                {
                    BedId = s.Id,
                    BedName = s.LocationName,
                    RoomId = s.ParentLocationID,
                    RoomName = s.Parent.LocationName,
                    WardName = s.Parent.Parent.LocationName,
                    WardId = s.Parent.Parent.Id,
                    EnableSaveRelatedAdmissionInfo = s.Parent.EnableSaveRelatedAdmissionInfo,
                    RootParentId = (s.Parent.Parent.Parent != null) ? s.Parent.Parent.Parent.Id : 0,
                    RootParentName = (s.Parent.Parent.Parent != null) ? s.Parent.Parent.Parent.LocationName : ""
                })
                .Where(w => w.RootParentId == plid)
                .ToListAsync();

            // Runs in memory after ToListAsync. Anonymous types compare by all their properties,
            // so three beds in ward 5 collapse to one row. If ward 5's rooms differ in
            // EnableSaveRelatedAdmissionInfo, the ward yields two rows, one per flag value.
            var wardsFinal = wards.Select(s => new
            {
                WardId = s.WardId,
                WardName = s.WardName,
                EnableSaveRelatedAdmissionInfo = s.EnableSaveRelatedAdmissionInfo
            }).Distinct().ToList();

            // The empty key makes this a model-level error, so it shows in a validation summary;
            // the view still renders with an empty ward list.
            if (!wardsFinal.Any())
            {
                ModelState.AddModelError("", "بخش بستری تعریف نشده است");
            }
            ViewData["WardId"] = new SelectList(wardsFinal, "WardId", "WardName");
            #endregion

            #region DoctorID

            ViewData["DoctorID"] = new SelectList(await GetDoctors(locationId), "Id", "FullName");
            #endregion

            // Only active admission reasons are listed.
            ViewData["ReasonID"] = new SelectList(await _context.AdmissionReasons.Where(w => w.IsActive).ToListAsync(), "Id", "ReasonName");

            var model = new AdmissionInpatientViewmodel()
            {
                LocationId = locationId,
                ParentLocationId = plid,
                locationReceptionType = LocationReceptionType.Ward
            };
            // All three actions render this same partial with the same kind of model.
            return PartialView("_CreateQuanoria", model);
        }

        /// <summary>
        /// Follows the same ward flow as Create, with a stricter bed filter and a deeper root; it
        /// sets no ReasonID list.
        /// </summary>
        public async Task<IActionResult> Create2(int locationId)
        {
            var plid = GetParentLocationIdFromSession();

            #region InsurerID
            // Beds must themselves have EnableSaveRelatedAdmissionInfo set, while the projected
            // flag comes from the room. The root is now five levels above the bed, and every link
            // is null-checked, so a shallower tree yields RootParentId 0.
            var insurerIDs = await _context.Locations.Where(w => (w.BedStatusType == BedStatusType.Empty) && w.EnableSaveRelatedAdmissionInfo == true)
                .Include(i => i.Parent).ThenInclude(t => t.Parent).ThenInclude(t => t.Parent).ThenInclude(t => t.Parent).ThenInclude(t => t.Parent)
                .Where(w => w.LocationReceptionType == LocationReceptionType.Bed)
                .Select(s => new
                {
                    BedId = s.Id,
                    BedName = s.LocationName,
                    RoomId = s.ParentLocationID,
                    RoomName = s.Parent.LocationName,
                    WardName = s.Parent.Parent.LocationName,
                    WardId = s.Parent.Parent.Id,
                    EnableSaveRelatedAdmissionInfo = s.Parent.EnableSaveRelatedAdmissionInfo,
                    RootParentId = ((s.Parent != null) && (s.Parent.Parent != null) && (s.Parent.Parent.Parent != null) && (s.Parent.Parent.Parent.Parent != null) && (s.Parent.Parent.Parent.Parent.Parent != null)) ? s.Parent.Parent.Parent.Parent.Parent.Id : 0,
                    RootParentName = ((s.Parent != null) && (s.Parent.Parent != null) && (s.Parent.Parent.Parent != null) && (s.Parent.Parent.Parent.Parent != null) && (s.Parent.Parent.Parent.Parent.Parent != null)) ? s.Parent.Parent.Parent.Parent.Parent.LocationName : ""
                })
                .Where(w => w.RootParentId == plid)
                .ToListAsync();

            // This list holds ward rows, deduplicated in memory over ward id, ward name and the
            // room flag.
            var insurerIDsFinal = insurerIDs.Select(s => new
            {
                WardId = s.WardId,
                WardName = s.WardName,
                EnableSaveRelatedAdmissionInfo = s.EnableSaveRelatedAdmissionInfo,
            }).Distinct().ToList();

            // Adds the same model-level error as Create when no qualifying bed exists.
            if (!insurerIDsFinal.Any())
            {
                ModelState.AddModelError("", "بخش بستری تعریف نشده است");
            }

            ViewData["WardId"] = new SelectList(insurerIDsFinal, "WardId", "WardName");
            #endregion

            #region DoctorID
            // Doctors depend on locationId, not on the session id.
            var doctors = await GetDoctors(locationId);
            ViewData["DoctorID"] = new SelectList(doctors, "Id", "FullName");
            #endregion

            var model = new AdmissionInpatientViewmodel()
            {
                LocationId = locationId,
                ParentLocationId = plid,
                locationReceptionType = LocationReceptionType.Ward
            };
            return PartialView("_CreateQuanoria", model);
        }

        /// <summary>
        /// Uses the same five-level bed query as Create2 and additionally fills the insurer,
        /// JanbazOffice, relation and reason lists.
        /// </summary>
        public async Task<IActionResult> Create3(int locationId)
        {
            var plid = GetParentLocationIdFromSession();

            #region InsurerID
            // This query is identical to the one in Create2, so a change to the hierarchy depth
            // must be made in both places to keep the two forms consistent.
            var insurerIDs = await _context.Locations.Where(w => (w.BedStatusType == BedStatusType.Empty) && w.EnableSaveRelatedAdmissionInfo == true)
                .Include(i => i.Parent).ThenInclude(t => t.Parent).ThenInclude(t => t.Parent).ThenInclude(t => t.Parent).ThenInclude(t => t.Parent)
                .Where(w => w.LocationReceptionType == LocationReceptionType.Bed)
                .Select(s => new
                {
                    BedId = s.Id,
                    BedName = s.LocationName,
                    RoomId = s.ParentLocationID,
                    RoomName = s.Parent.LocationName,
                    WardName = s.Parent.Parent.LocationName,
                    WardId = s.Parent.Parent.Id,
                    EnableSaveRelatedAdmissionInfo = s.Parent.EnableSaveRelatedAdmissionInfo,
                    RootParentId = ((s.Parent != null) && (s.Parent.Parent != null) && (s.Parent.Parent.Parent != null) && (s.Parent.Parent.Parent.Parent != null) && (s.Parent.Parent.Parent.Parent.Parent != null)) ? s.Parent.Parent.Parent.Parent.Parent.Id : 0,
                    RootParentName = ((s.Parent != null) && (s.Parent.Parent != null) && (s.Parent.Parent.Parent != null) && (s.Parent.Parent.Parent.Parent != null) && (s.Parent.Parent.Parent.Parent.Parent != null)) ? s.Parent.Parent.Parent.Parent.Parent.LocationName : ""
                })
                .Where(w => w.RootParentId == plid)
                .ToListAsync();

            var insurerIDsFinal = insurerIDs.Select(s => new
            {
                WardId = s.WardId,
                WardName = s.WardName,
                EnableSaveRelatedAdmissionInfo = s.EnableSaveRelatedAdmissionInfo,
            }).Distinct().ToList();

            if (!insurerIDsFinal.Any())
            {
                ModelState.AddModelError("", "بخش بستری تعریف نشده است");
            }

            ViewData["WardId"] = new SelectList(insurerIDsFinal, "WardId", "WardName");
            #endregion

            #region InsurerID
            // The insurers are the centre's; the doctors are looked up by the requested locationId.
            var insurers = await GetInsurersAsync();
            // SelectList reads these property names when the list is rendered, so the insurer
            // objects must expose Id and InsurerName.
            ViewData["InsurerID"] = new SelectList(insurers, "Id", "InsurerName");
            #endregion

            #region DoctorID
            var doctors = await GetDoctors(locationId);
            ViewData["DoctorID"] = new SelectList(doctors, "Id", "FullName");
            #endregion

            // Each lookup keeps only active rows and is awaited in turn, since one DbContext does
            // not allow overlapping queries.
            ViewData["JanbazOfficeID"] = new SelectList(await _context.JanbazOffice.Where(w => w.IsActive).ToListAsync(), "Id", "JanbazOfficeName");
            ViewData["RelationID"] = new SelectList(await _context.FamillyRelations.Where(w => w.IsActive).ToListAsync(), "Id", "RelationName");
            ViewData["ReasonID"] = new SelectList(await _context.AdmissionReasons.Where(w => w.IsActive).ToListAsync(), "Id", "ReasonName");

            // The session id is passed on as ParentLocationId, so the view gets the same scope
            // that was used to build the ward list.
            var model = new AdmissionInpatientViewmodel()
            {
                LocationId = locationId,
                ParentLocationId = plid,
                locationReceptionType = LocationReceptionType.Ward
            };
            return PartialView("_CreateQuanoria", model);
        }
    }
}
