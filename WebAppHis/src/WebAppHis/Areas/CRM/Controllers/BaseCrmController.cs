/*
 * Gives every CRM-area controller the CRM area route and a signed-in-user requirement, and passes
 * the user manager and database context on to BaseController.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using WebAppHis.Controllers;

namespace WebAppHis.Areas.CRM.Controllers
{

    [Area("CRM")]
    [Authorize]
    public class BaseCrmController : BaseController
    {
        public BaseCrmController(Service.Contracts.IApplicationUserManager userManager, Data.PortalDbContext context) : base(userManager, context)
        {
        }
    }

}
