/*
 * Serves a patient's disease history in the HIS area: the GET action loads one stored history
 * record for a patient id into its view, and the POST action renders its view with no model.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Data;
using Entities.HIS;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using WebAppHis.Areas.VELTEVEX.Controllers;

namespace WebAppHis.Areas.HIS.Controllers
{
    [Area("HIS")]
    public class PatientDiseaseHistoriesController : BaseVELTEVEXController
    {
        private readonly PortalDbContext _Context;

        /// <summary>
        /// Passes the user manager and context to the base controller and keeps the context for
        /// this controller's own queries.
        /// </summary>
        public PatientDiseaseHistoriesController(IApplicationUserManager usermanager, PortalDbContext Context):base(usermanager,Context)
        {
            _Context = Context;
        }


        [HttpGet]
        public async Task<IActionResult> InsertPatientDiseaseHistory(int id)
        {
            // An id of 0 means no patient id was given.
            if (id == 0) return NotFound();

            // FirstOrDefaultAsync gives null when the patient has no history.
            var model = await _Context.PatientDiseaseHistories
                .Where(w=>w.PatientId == id)
                .FirstOrDefaultAsync();
            
            // If a patient has several history records, only the first one returned is shown.
            return View(model);
        }

        [HttpPost]
        public IActionResult PatientDiseaseHistory(int id)
        {
            return View();
        }


    }
}
