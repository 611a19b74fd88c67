/*
 * Renders the CRM area's Person index view with no model or data.
 */
using Microsoft.AspNetCore.Mvc;

namespace WebAppHis.Areas.CRM.Controllers
{
    [Area("CRM")]
    public class PersonController : Controller
    {
        public IActionResult Index()
        {
            return View();
        }
    }
}
