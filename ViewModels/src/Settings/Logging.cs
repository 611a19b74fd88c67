/*
 * Logging settings: whether scopes are included, and the log levels per category.
 */
namespace ViewModels.Settings
{
    public class Logging
    {
        public bool IncludeScopes { get; set; }
        public Loglevel LogLevel { get; set; }
    }
}
