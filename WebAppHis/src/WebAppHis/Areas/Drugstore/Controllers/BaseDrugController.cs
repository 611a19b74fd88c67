/*
 * Adds no members of its own; the constructor only forwards the user manager and the database
 * context to BaseVELTEVEXController.
 */
using Data;
using Service.Contracts;
using WebAppHis.Areas.VELTEVEX.Controllers;

namespace WebAppHis.Areas.Drugstore.Controllers
{
    public class BaseDrugController : BaseVELTEVEXController
    {
        public BaseDrugController(IApplicationUserManager userManager, PortalDbContext context) : base(userManager, context)
        {
        }
    }
}
