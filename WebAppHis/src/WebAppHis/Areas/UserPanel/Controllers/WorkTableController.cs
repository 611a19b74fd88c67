using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Service.CustomServices;

namespace WebAppHis.Areas.UserPanel.Controllers
{
    /// <summary>
    /// The user's home page after sign-in: linked applications, visited pages and training files.
    /// </summary>
    [Area("UserPanel")]
    [Authorize]
    public class WorkTableController(IWorkTableRepository workTable) : Controller
    {
        public async Task<IActionResult> Index(string msg, string message)
        {
            ViewBag.Alert = msg ?? message;
            return View(await workTable.GetHomePageAsync());
        }
    }
}
