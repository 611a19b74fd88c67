/*
 * Moves a hospitalised admission from its current bed to a chosen empty bed. It rebuilds the ward
 * list from empty beds under the session's parent location and gathers validation errors. It then
 * checks the admission and its open ward stay. On success it closes that stay, frees its bed,
 * occupies the new bed, points the admission at the new ward and opens a new stay.
 */
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel;
using ViewModels.HIS;

namespace WebAppHis.Areas.HIS.Controllers;

public partial class InpAdmissionController : BaseHisController
{
[HttpPost]
public async Task<IActionResult> ChangeBed(AdmissionChangeBedViewmodel vm)
        {
            // A zero id only records an error; processing continues so later checks can add their
            // messages before ModelState is tested.
            if (vm.AdmissionId == 0)
            {
                ModelState.AddModelError("", "خطا در خوانده داده های بیمار");
            }

            var plid = GetParentLocationIdFromSession();

            // A bed's parent is a room and the room's parent is a ward, so a bed counts here when
            // the ward's ParentLocationID equals the session's id. Only empty locations of bed
            // type are read.
            var bedinfo = await _context.Locations.Where(w => w.Parent.Parent.ParentLocationID == plid
                                                                      && w.BedStatusType == BedStatusType.Empty)
                .Where(w => w.LocationReceptionType == LocationReceptionType.Bed)
                .Include(i => i.Parent).ThenInclude(t => t.Parent)
                .Select(s => new
                {
                    BedId = s.Id,
                    BedName = s.LocationName,
                    RoomId = s.ParentLocationID,
                    RoomName = s.Parent.LocationName,
                    WardName = s.Parent.Parent.LocationName,
                    WardId = s.Parent.Parent.Id,
                    EnableSaveRelatedAdmissionInfo=s.Parent.EnableSaveRelatedAdmissionInfo,
                    ParentLocationId=s.Parent.Parent.ParentLocationID
                }).ToListAsync();

            // Several beds share a ward, so Distinct over the anonymous ward fields, which compare
            // by value, gives one entry per ward.
            var wards = bedinfo.Select(s => new { s.WardId, s.WardName, s.EnableSaveRelatedAdmissionInfo }).Distinct().ToList();

            if (!wards.Any())
            {
                ModelState.AddModelError("", "تخت خالی وجود ندارد");

                ViewData["WardId"] = new SelectList(wards, "WardId", "WardName", vm.WardId);
            }


            // Re-reads the chosen bed and requires it still empty; a bed taken since the form
            // loaded gives null here.
            var bed = await _context.Locations.Where(w => w.Id == vm.BedId).FirstOrDefaultAsync(f => f.BedStatusType == BedStatusType.Empty);
            if (bed is null)
            {
                ModelState.AddModelError("", "وضعیت تخت انتخاب شده تغییر کرده است، لطفا تخت دیگری انتخاب فرمایید.");
            }


            ViewData["WardId"] = new SelectList(wards, "WardId", "WardName", vm.WardId);

            // Any error recorded above returns the form with the ward list set.
            if (!ModelState.IsValid) { return PartialView("_ChangeBed", vm); }


            var admission = await _context.Admissions.FindAsync(vm.AdmissionId);
            if (admission is null)
            {
                return NotFound();
            }


            // Only an admission still in the hospitalised state may change bed.
            if (admission.DischargeType != DischargeType.Bedriden)
            {
                ModelState.AddModelError("", "بیمار در حالت بستری نیست. لطفا بازخوانی کرده و مجدد اقدام نمایید. !");
                return PartialView("_ChangeBed", vm);
            }


            // Finds the open stay, with no end date, on the bed the form last showed; if several
            // match, the latest start wins.
            var detail = await _context.AdmissionWardDetail
                .Where(w => w.AdmissionId == vm.AdmissionId)
                .Where(w => w.BedId == vm.LastBedId)
                .Where(w => w.EndDate == null)
                .Include(i => i.Beds).ThenInclude(t => t.Parent).ThenInclude(t => t.Parent)
                .OrderByDescending(o => o.StartDate)
                .FirstOrDefaultAsync();

            if (detail is null)
            {
                ModelState.AddModelError("", "داده های بیمار تغییر کرده است لطفا بازخوانی نموده و سپس اقدام نمایید");
                return PartialView("_ChangeBed", vm);
            }
            // Closing the old stay and emptying its bed happen before the new stay opens on the
            // new bed.
            detail.EndDate = DateTime.Now;
            detail.Beds.BedStatusType = BedStatusType.Empty;

            // FindAsync returned a tracked entity, so this change is saved by SaveChangesAsync
            // below.
            admission.LocationID = vm.WardId;
            _context.Update(detail);


            bed.BedStatusType = BedStatusType.InUse;
            _context.Update(bed);

            var newdetail = new AdmissionWardDetail
            {
                AdmissionId = vm.AdmissionId,
                BedId = vm.BedId,
                StartDate = DateTime.Now,
            };

            await _context.AddAsync(newdetail);

            // One SaveChanges call writes the closed stay, the freed old bed, the ward change, the
            // newly occupied bed and the new stay together.
            await _context.SaveChangesAsync();

            return PartialView("_ChangeBed", vm);
        }

}
