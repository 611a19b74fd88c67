using Microsoft.EntityFrameworkCore;

namespace Data
{
    public static class SqliteDefaults
    {
        /// <summary>
        /// Call last in OnModelCreating when the provider is SQLite: rewrites the T-SQL column
        /// defaults of the mappings into SQLite expressions. GetDate() (also inside the CONVERT
        /// that drops the milliseconds) becomes the local time to the second; NEWSEQUENTIALID()
        /// becomes a random GUID in the upper-case text form EF Core stores Guids in.
        /// </summary>
        public static void ApplySqliteDefaults(this ModelBuilder builder)
        {
            foreach (var property in builder.Model.GetEntityTypes().SelectMany(e => e.GetDeclaredProperties()))
            {
                var sql = property.GetDefaultValueSql();
                if (sql != null && sql.Contains("GetDate()", StringComparison.OrdinalIgnoreCase))
                    property.SetDefaultValueSql("datetime('now', 'localtime')");
                else if (sql != null && sql.Contains("NEWSEQUENTIALID()", StringComparison.OrdinalIgnoreCase))
                    property.SetDefaultValueSql("hex(randomblob(4)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(6))");
            }
        }
    }
}
