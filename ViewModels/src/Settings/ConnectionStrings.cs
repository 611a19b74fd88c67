/*
 * Holds one settings object each for SqlServer, LocalDb and SQLite.
 */
namespace ViewModels.Settings
{
    public class ConnectionStrings
    {
        public SqlServer SqlServer { get; set; }
        public Localdb LocalDb { get; set; }
        public SQLite SQLite { get; set; }
    }
}
