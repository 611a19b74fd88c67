/*
 * Serves as the shared base for HISAdmin area controllers: it passes the user manager and database
 * context to BaseController and exposes a menu action guarded by the DynamicPermission policy.
 */
using Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Service.Contracts;
using System.ComponentModel;
using WebAppHis.Controllers;

namespace WebAppHis.Areas.HISAdmin.Controllers
{
    [Area("HISAdmin")]
    [DisplayName("تنظیمات HIS|++ تنظیمات HIS")]
    [Description("تنظیمات HIS")]

    public class BaseHisAdminController : BaseController
    {
        public BaseHisAdminController(IApplicationUserManager userManager, PortalDbContext context)
            : base(userManager,context)
        {
        }

        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public bool IndexMenu()
        {
            // Always true, so a successful response only shows the caller passed the policy.
            return true;
        }
    }
}
