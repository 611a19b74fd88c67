/*
 * Renders the CRM area's scheduled SMS index view; the constructor only passes the user manager
 * and database context to BaseCrmController.
 */
using Data;

using Microsoft.AspNetCore.Mvc;
using Service.Contracts;

using System.ComponentModel;

namespace WebAppHis.Areas.CRM.Controllers;

[Area("CRM")]
[DisplayName("روابط عمومی|پیامکهای زمانبندی شده")]
public class ScheduledSmsController : BaseCrmController
{
    public ScheduledSmsController(IApplicationUserManager userManager,PortalDbContext context) : base(userManager, context)
    {
    }
    public IActionResult Index()
    {
        return View();
    }
}
