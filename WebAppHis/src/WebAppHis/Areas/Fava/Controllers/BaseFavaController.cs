/*
 * Base for the Fava area's controllers: every action requires an authenticated user, and the user
 * manager and context pass straight to BaseController.
 */
using Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Service.Contracts;
using WebAppHis.Controllers;

namespace WebAppHis.Areas.Fava.Controllers
{

    [Area("Fava")]
    [Authorize]
    public class BaseFavaController : BaseController
    {
        public BaseFavaController(IApplicationUserManager? userManager, PortalDbContext context) : base(userManager, context)
        {
        }
    }
}
