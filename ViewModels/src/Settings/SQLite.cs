/*
 * Two settings classes, one per database provider, each holding the application context's
 * connection string.
 */
using Microsoft.Extensions.Configuration;

namespace ViewModels.Settings
{
    public class SQLite
    {
        public string ApplicationDbContextConnection { get; set; }
    }

    public class SqlServer
    {
        public string ApplicationDbContextConnection { get; set; }
    }
}
