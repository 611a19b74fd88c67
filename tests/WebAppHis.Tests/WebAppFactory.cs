using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Data.Sqlite;

namespace WebAppHis.Tests;

/// <summary>
/// The real program, with every database a SQLite file in a folder of its own.
/// </summary>
public class WebAppFactory : WebApplicationFactory<Program>
{
    private readonly string _folder = Directory.CreateTempSubdirectory("webapphis-").FullName;

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        builder.UseSetting("ConnectionStrings:SQLite:ApplicationDbContextConnection", $"Data Source={Path.Combine(_folder, "portal.db")}");
        builder.UseSetting("ConnectionStrings:ExaminationsDbContext", $"Data Source={Path.Combine(_folder, "portal.db")}");
        foreach (var context in new[] { "PushDataContext", "SyncDbContext", "UserLogDbContext", "MedicalFilesContext" })
            builder.UseSetting($"ConnectionStrings:{context}", $"Data Source={Path.Combine(_folder, context + ".db")}");
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        SqliteConnection.ClearAllPools();
        if (Directory.Exists(_folder))
            Directory.Delete(_folder, true);
    }
}
