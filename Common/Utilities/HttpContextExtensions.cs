using System.Net;
using Microsoft.AspNetCore.Http;

namespace Common.Utilities
{
    public static class HttpContextExtensions
    {
        /// <summary>
        /// The client's address: the first X-Forwarded-For entry when asked and present, else the
        /// connection's. Outside a request (no HttpContext) the save comes from the server itself,
        /// so the loopback address is returned.
        /// </summary>
        public static IPAddress GetRemoteIpAddress(this HttpContext context, bool tryUseXForwardHeader = true)
        {
            if (context == null)
                return IPAddress.Loopback;
            if (tryUseXForwardHeader)
            {
                var forwarded = context.Request.Headers["X-Forwarded-For"].FirstOrDefault()?.Split(',')[0].Trim();
                if (IPAddress.TryParse(forwarded, out var address))
                    return address;
            }
            return context.Connection.RemoteIpAddress ?? IPAddress.Loopback;
        }
    }
}
