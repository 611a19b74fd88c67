using Microsoft.AspNetCore.Mvc;

namespace WebAppHis.Controllers
{
    /// <summary>
    /// The site's root: the user's home page is the work table.
    /// </summary>
    public class HomeController : Controller
    {
        public IActionResult Index()
        {
            return RedirectToAction("Index", "WorkTable", new { area = "UserPanel" });
        }
    }
}
