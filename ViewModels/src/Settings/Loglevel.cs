/*
 * Log levels for the default, System and Microsoft categories, using the
 * Microsoft.Extensions.Logging enum.
 */
using Microsoft.Extensions.Logging;

namespace ViewModels.Settings
{
    public class Loglevel
    {
        public LogLevel Default { get; set; }
        public LogLevel System { get; set; }
        public LogLevel Microsoft { get; set; }
    }
}
