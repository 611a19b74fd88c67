/*
 * Base for Admin-area controllers: it puts them under the Admin area, requires an authenticated
 * user and passes its dependencies to BaseController.
 */
using Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Service.Contracts;
using WebAppHis.Controllers;

namespace WebAppHis.Areas.Admin.Controllers;

[Area("Admin")]
[Authorize]
public class BaseAdminController : BaseController
{
    public BaseAdminController(IApplicationUserManager userManager, PortalDbContext context):base(userManager, context)
    {
    }
}
