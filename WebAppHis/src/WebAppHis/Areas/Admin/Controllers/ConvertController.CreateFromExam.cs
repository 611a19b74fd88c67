/*
 * Admin actions fill a dropdown of top-level locations and, after a valid form post, call
 * GetPatientsFromExam with the database name, credentials, address and location typed into the
 * form. ConvertAdmissInfo runs an admission-data conversion over the same context.
 */
using Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations;
using WebAppHis.PublicClasses;
namespace WebAppHis.Areas.Admin.Controllers
{
    public partial class ConvertController : Controller
    {

        public async Task<bool> ConvertAdmissInfo()
        {
            ConvertAdmissionInfo ca = new ConvertAdmissionInfo(_context);
            // The conversion result is ignored, so the action returns true whenever the call
            // completes without throwing.
            var data = await ca.ConvertAdmissionInformations();
            return true;
        }

        public async Task<IActionResult> CreateFromExam()
        {
            // Only locations whose ParentLocationID is null are listed, with Id as the value and
            // LocationName as the text.
            ViewBag.location = new SelectList(await _context.Locations.Where(w => w.ParentLocationID == null).ToListAsync(), "Id", "LocationName");
            ViewBag.UtcTimeNow = DateTime.UtcNow;
            ViewBag.TimeNow = DateTime.Now;

            return View();
        }

        [HttpPost]
        public async Task<IActionResult> CreateFromExam(HisServerSenderView vm)
        {

            // ViewBag does not survive between requests, so the list is rebuilt before the form is
            // shown again.
            ViewBag.location = new SelectList(await _context.Locations.Where(w => w.ParentLocationID == null).ToListAsync(), "Id", "LocationName");
            // If validation fails, the import is skipped and the posted values are shown again.
            if (ModelState.IsValid)
            {await GetPatientsFromExam(vm.DbName, vm.DbUserName, vm.DbPassword, vm.IPAddress,vm.LocationID);}
            return View(vm);
        }

        public async Task<IActionResult> CreateMasterServiceFromExam()
        {
            ViewBag.location = new SelectList(await _context.Locations.Where(w => w.ParentLocationID == null).ToListAsync(), "Id", "LocationName");
            return View();
        }

    }
}
