/*
 * Appends a caught exception to a log file for the current day. Each entry holds the local time
 * and the action's display name. A single static lock serializes the appends.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace Common.Utilities
{
    /// <summary>
    /// Writes an exception that an action caught to the error file of the day,
    /// App_Data/Logs/errors-yyyy-MM-dd.log under the content root.
    /// </summary>
    public static class ErrorLogger
    {
        /// <summary>
        /// All calls share this one lock, so two requests failing at once don't interleave text in
        /// the same file.
        /// </summary>
        private static readonly object FileLock = new();

        public static void ErrorInFileLogger(Exception exception, Controller controller)
        {
            // Falls back to the working directory when there is no controller, HTTP context or
            // host environment, so a null controller still gets logged.
            var root = controller?.HttpContext?.RequestServices?.GetService<IHostEnvironment>()?.ContentRootPath
                       ?? Directory.GetCurrentDirectory();
            var folder = Path.Combine(root, "App_Data", "Logs");
            var route = controller?.ControllerContext?.ActionDescriptor?.DisplayName;
            var text = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {route}{Environment.NewLine}{exception}{Environment.NewLine}{Environment.NewLine}";
            lock (FileLock)
            {
                // CreateDirectory does nothing when the folder already exists, so calling it every
                // time also covers the first write.
                Directory.CreateDirectory(folder);
                File.AppendAllText(Path.Combine(folder, $"errors-{DateTime.Today:yyyy-MM-dd}.log"), text);
            }
        }
    }
}
