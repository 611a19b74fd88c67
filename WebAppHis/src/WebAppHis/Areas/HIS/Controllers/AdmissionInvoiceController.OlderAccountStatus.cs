using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel;
using WebAppHis.Areas.VELTEVEX.Controllers;
using Entities.HIS;
using ViewModels.HIS;
using Entities.LocationsEntities;
using Utilities = Common.Utilities;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class AdmissionInvoiceController : BaseVELTEVEXController
    {
#if LEGACY_MODEL
        public async Task<IActionResult> GetCloseMultipleAdmissionAccountStatus( 
            CloseMultipleAdmissionAccountStatusViewmodel vm,
            CancellationToken cancellationToken)
        {
            if (vm.LocationId == 0)
            {
                ModelState.AddModelError("", "قسمت را انتخاب نمایید");
                return PartialView("_CloseMultipleAdmissionsAccountStatus", vm);
            }

            // The shared helper gets the target status through vm, and this action always asks for
            // Closed.
            vm.AccountStatusType = AccountStatusType.Closed;
                 
            if (ModelState.IsValid)
            {
                await RunQueryOpenOrCloseMultipleAdmissionStatus(vm, cancellationToken);
                return PartialView("_CloseMultipleAdmissionsAccountStatus", vm);
            }
            // For invalid input, the dropdowns are rebuilt from the session's parent location so
            // the partial can render again.
            var plid = GetParentLocationIdFromSession();
            var InsurerIdList = await _insurer.GetLocationInsurersByLocationIdAsync(plid, cancellationToken);
            // Only public and cooperative insurers are offered.
            ViewData["InsurerID"] = new SelectList(InsurerIdList.Where(w=>w.InsurerType==InsurerType.Public || w.InsurerType==InsurerType.Cooperative), "Id", "InsurerName");

            // Active departments under this parent, excluding anesthesiologist reception.
            var locationIdList = await _context.Locations.Where(w => w.IsActive && w.LocationReceptionType!= LocationReceptionType.Anesthesiologist  && w.ParentLocationID== plid ).ToListAsync(cancellationToken);
            ViewData["LocationID"] = new SelectList(locationIdList, "Id", "LocationName");

            var admisUsers = locationIdList.Select(s => s.Id).ToList();
            ViewData["AdmissionUsers"] = new SelectList(await AdmissionUsers(admisUsers, "Admissions,InpAdmission","") ,"PersonId", "FullName");
            ViewData["DoctorId"] = new SelectList(await _doctors.GetDoctorNamesByParentLocation(plid,cancellationToken), "Id", "FullName");


            return PartialView("_CloseMultipleAdmissionsAccountStatus", vm);
        }   
        

      
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> GetOpenMultipleAdmissionAccountStatus(CloseMultipleAdmissionAccountStatusViewmodel vm, CancellationToken cancellationToken)
        {
            if (vm.LocationId == 0)
            {
                ModelState.AddModelError("", "قسمت را انتخاب نمایید");
                return PartialView("_CloseMultipleAdmissionsAccountStatus", vm);
            }

            if (ModelState.IsValid)
            {
                var validPlid = GetParentLocationIdFromSession();
                // A missing or unconvertible start date falls back to today at midnight, and a
                // missing end date to the current moment, so an empty range covers only today's
                // visits so far.
                DateTime fromdate = Utilities.DateTimeExtensions.ConvertShamsiToMiladi(vm.PersianVisitDateFrom) ?? DateTime.Today;
                DateTime todate = Utilities.DateTimeExtensions.ConvertShamsiToMiladi(vm.PersianVisitDateTo) ?? DateTime.Now;

                // Only active admissions that are not yet closed, under the session's parent
                // location and in the chosen department, are picked up. Both date bounds are
                // inclusive.
                var admissionFList = await _context.Admissions
                    .Where(w => w.IsActive).Where(w => w.AccountStatusType != AccountStatusType.Closed)
                    .Where(w => w.Locations.ParentLocationID == validPlid)
                    .Where(w => w.LocationID == vm.LocationId)
                    .Where(w => w.VisitDate >= fromdate && w.VisitDate <= todate)
                    .ToListAsync(cancellationToken);

                // When nothing matches, nothing is saved and the user gets an error.
                if (!admissionFList.Any())
                {
                    ModelState.AddModelError("", "بیماری پیدا نشد. عملیات قابل انجام نیست.");
                    return PartialView("_CloseMultipleAdmissionsAccountStatus", vm);
                }

                // Every matched admission is closed and also overwritten with the chosen doctor,
                // insurer and admitting user.
                admissionFList.ForEach(w => w.AccountStatusType = AccountStatusType.Closed);
                admissionFList.ForEach(w => w.DoctorsID = vm.DoctorId);
                admissionFList.ForEach(w => w.InsurerID = vm.InsurerId);
                admissionFList.ForEach(w => w.UserID = vm.AdmissionUser);

                // UpdateRange marks all properties of each entity as modified, and one
                // SaveChangesAsync writes the whole batch.
                _context.UpdateRange(admissionFList);
                await _context.SaveChangesAsync(cancellationToken);

                return PartialView("_CloseMultipleAdmissionsAccountStatus", vm);
            }

            var plid = GetParentLocationIdFromSession();

            var InsurerIdList = await _insurer.GetLocationInsurersByLocationIdAsync(plid, CancellationToken.None);
            ViewData["InsurerID"] = new SelectList(InsurerIdList.Where(w => w.InsurerType == InsurerType.Public || w.InsurerType == InsurerType.Cooperative), "Id", "InsurerName");

            var locationIdList = await _context.Locations.Where(w => w.IsActive && w.LocationReceptionType != LocationReceptionType.Anesthesiologist && w.ParentLocationID== plid).ToListAsync(cancellationToken);
            ViewData["LocationId"] = new SelectList(locationIdList, "Id", "LocationName");

            return PartialView("_CloseMultipleAdmissionsAccountStatus", vm);
        }
#endif
    }
}
