using Microsoft.AspNetCore.Mvc;

namespace Common
{
    /// <summary>
    /// An attribute route whose template carries the API version as a route value
    /// (e.g. "his/turnratingReception/PostLotsEvents/{apiVersion}").
    /// </summary>
    public class VersionedRouteAttribute(string template) : RouteAttribute(template);
}
