/*
 * Returns the default view for the internal messenger's online support page.
 */
using Microsoft.AspNetCore.Mvc;

namespace WebAppHis.Areas.InternalMessenger.Controllers;

[Area("InternalMessenger")]
public class OnlineSupportController : Controller
{
    public IActionResult Index()
    {
        return View();
    }
}
