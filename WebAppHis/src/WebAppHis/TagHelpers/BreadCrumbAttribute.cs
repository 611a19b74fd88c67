using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.Routing;

namespace WebAppHis.TagHelpers
{
    /// <summary>
    /// Adds a step to the page's bread crumb trail (HttpContext.Items["BreadCrumbs"], in Order),
    /// which the layout shows. On a controller with UseDefaultRouteUrl the step links to the
    /// controller's Index; on an action it links to the page itself.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class BreadCrumbAttribute : ActionFilterAttribute
    {
        public const string ItemsKey = "BreadCrumbs";

        public string Title { get; set; }
        public bool UseDefaultRouteUrl { get; set; }
        public bool IgnoreAjaxRequests { get; set; }

        public override void OnActionExecuting(ActionExecutingContext context)
        {
            var request = context.HttpContext.Request;
            if (IgnoreAjaxRequests && request.Headers.XRequestedWith == "XMLHttpRequest")
                return;
            var url = UseDefaultRouteUrl
                ? new UrlHelperFactory().GetUrlHelper(context).Action("Index")
                : request.Path + request.QueryString;
            if (context.HttpContext.Items[ItemsKey] is not List<BreadCrumb> crumbs)
                context.HttpContext.Items[ItemsKey] = crumbs = new List<BreadCrumb>();
            crumbs.Add(new BreadCrumb { Title = Title, Url = url, Order = Order });
        }
    }
}
