/*
 * Base for human resources controllers: it requires a signed-in user for every action and hands
 * the user manager and database context to BaseController.
 */
using Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Service.Contracts;
using WebAppHis.Controllers;

namespace WebAppHis.Areas.HumanResources.Controllers
{
    [Area("HumanResources")]
    [Authorize]
    public class BaseHumanResourceController : BaseController
    {
        public BaseHumanResourceController(IApplicationUserManager userManager , PortalDbContext context) : base(userManager , context)
        {
        }
    }
}
