using Microsoft.AspNetCore.Mvc;

namespace WebAppHis.Areas.InternalMessenger.Controllers;

public class OnlineSupportController : Controller
{
    public IActionResult Index()
    {
        return View();
    }
}
