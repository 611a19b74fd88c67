/*
 * Serves four admin pages named after the versioned API's token, patient, location and debtor
 * calls, all under the Admin area through the shared admin base controller.
 */
using Data;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using System.ComponentModel;
namespace WebAppHis.Areas.Admin.Controllers
{
	[Area("Admin")]
	public class ApiAccessController : BaseAdminController
    {
        /// <summary>
        /// The user manager and context go straight to the base class; this controller keeps no
        /// state of its own.
        /// </summary>
        public ApiAccessController(IApplicationUserManager userManager, PortalDbContext context) : base(userManager, context)
        {
        }

        /// <summary>
        /// Each action only returns its page; none of them loads data or calls the API itself.
        /// </summary>
        [HttpGet]
        [DisplayName("ایجاد توکن")]
		public async Task<IActionResult> GetToken()
		{
           
            // View() with no name renders the view named after the action, here GetToken.
            return View();
        }

	
		[HttpGet]
		[DisplayName("ایجاد بیمار جدید")]
		public async Task<IActionResult> CreatePatient()
		{

			return View();
		}
		[HttpGet]
		[DisplayName("اطلاعات مراکز")]
		public async Task<IActionResult> GetLocations()
		{

			return View();
		}
		[HttpGet]
		[DisplayName("مراجعین بدهکار")]
		public async Task<IActionResult> GetIndebt()
		{

			return View();
		}
	}
}
