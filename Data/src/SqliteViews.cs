using Microsoft.EntityFrameworkCore;
using System.Text.RegularExpressions;

namespace Data
{
    /// <summary>
    /// The database views of the SQL Server installation, rewritten for SQLite in the embedded
    /// SqliteViews.sql. EnsureCreated makes the tables only; call Create after it on SQLite.
    /// </summary>
    public static class SqliteViews
    {
        /// <summary>
        /// Runs, in file order, the statements of SqliteViews.sql that create a view this context
        /// maps with ToView, plus the helper objects those statements name. Every statement is
        /// "IF NOT EXISTS", so calling it at each start is safe.
        /// </summary>
        public static void Create(DbContext context)
        {
            var assembly = typeof(SqliteViews).Assembly;
            using var stream = assembly.GetManifestResourceStream(assembly.GetManifestResourceNames().Single(n => n.EndsWith("SqliteViews.sql")));
            var statements = Regex.Split(new StreamReader(stream).ReadToEnd(), @";[ \t]*\r?\n")
                .Select(sql => (Name: Regex.Match(sql, @"(?:CREATE\s+(?:VIEW|TABLE)\s+IF\s+NOT\s+EXISTS|INSERT\s+INTO)\s+(\w+)", RegexOptions.IgnoreCase).Groups[1].Value, Sql: sql))
                .Where(s => s.Name.Length > 0).ToList();
            var needed = context.Model.GetEntityTypes().Select(e => e.GetViewName()).Where(n => n != null).ToHashSet();
            for (var i = statements.Count - 1; i >= 0; i--)
                if (needed.Contains(statements[i].Name))
                    needed.UnionWith(statements.Take(i).Where(s => Regex.IsMatch(statements[i].Sql, $@"\b{s.Name}\b")).Select(s => s.Name));
            foreach (var statement in statements.Where(s => needed.Contains(s.Name)))
                context.Database.ExecuteSqlRaw(statement.Sql);
        }
    }
}
