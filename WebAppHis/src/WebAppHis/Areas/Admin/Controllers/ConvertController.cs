/*
 * Admin pages for pulling patients from another database server, open to signed-in users only. The
 * posted form carries the source database name, user, password, IP address and a target location.
 * When the form validates, those values go to GetPatients for a single import or to
 * GetBulkPatients for a bulk one, with four empty strings for the remaining arguments. The form is
 * then shown again with the values that were posted.
 */
using AutoMapper.Execution;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;

namespace WebAppHis.Areas.Admin.Controllers
{
    [Area("Admin")]
    [Authorize]
    public partial class ConvertController : Controller
    {
        private readonly Data.PortalDbContext _context;
        private readonly Service.Contracts.ISmsSender _smdSender;

        public ConvertController(Data.PortalDbContext context,
            Service.Contracts.ISmsSender smdSender)
        {
            _context = context;
            _smdSender = smdSender;
        }

        [HttpGet]
        public IActionResult Index()
        {
            // Puts UTC and server-local time side by side on the page, so any offset between them
            // can be seen.
            ViewBag.UtcTimeNow = DateTime.UtcNow;
            ViewBag.TimeNow = DateTime.Now;
            return View();
        }

        public IActionResult Create()
        {
            return View();
        }

        [HttpPost]
        public async Task<IActionResult> Create(HisServerSenderView vm)
        {
            // Only top-level locations (ParentLocationID null) are offered here, while createBulk
            // lists every location. The list is built before validation so the view has it whether
            // or not the import runs.
            ViewBag.location = new SelectList(await _context.Locations.Where(w => w.ParentLocationID == null).ToListAsync(), "Id", "LocationName");
            if (ModelState.IsValid)
            {
                await GetPatients(vm.DbName, vm.DbUserName, vm.DbPassword, vm.IPAddress, vm.LocationID, "", "", "", "");
            }
            return View(vm);
        }

        public async Task<IActionResult> createBulk()
        {
            ViewBag.location = new SelectList(await _context.Locations.ToListAsync(), "Id", "LocationName");
            return View(new HisServerSenderView());
        }

        [HttpPost]
        public async Task<IActionResult> createBulk(HisServerSenderView vm)
        {
            // Rebuilt on every post, because ViewBag does not survive from the GET request.
            ViewBag.location = new SelectList(await _context.Locations.ToListAsync(), "Id", "LocationName");
            if (ModelState.IsValid)
            {
                await GetBulkPatients(vm.DbName, vm.DbUserName, vm.DbPassword, vm.IPAddress, vm.LocationID, "", "", "", "");
            }
            return View(vm);
        }
    }
}
