using Microsoft.AspNetCore.Mvc;

namespace WebAppHis.Areas.CRM.Controllers
{
    public class PersonController : Controller
    {
        public IActionResult Index()
        {
            return View();
        }
    }
}
