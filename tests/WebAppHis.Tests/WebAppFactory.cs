using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Data;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;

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
        builder.UseSetting("Ihio:BaseUrl", StandIn.Url + "/ihio");
        builder.UseSetting("HealthCare:BaseUrl", StandIn.Url + "/healthcare");
        builder.UseSetting("RasaApi:BaseUrl", StandIn.Url + "/rasa-api");
        builder.UseSetting("Bmi:BaseUrl", StandIn.Url + "/bmi");
        builder.UseSetting("ExternalApiSettings:CarDriverApiUrl", StandIn.Url + "/cars/drivers");
        builder.UseSetting("SamanKish:IdentityUrl", StandIn.Url + "/seppay/idn");
        builder.UseSetting("SamanKish:PcPosUrl", StandIn.Url + "/seppay/cpcpos");
    }

    /// <summary>
    /// Runs a query on a PortalDbContext of a scope of its own.
    /// </summary>
    public T Query<T>(Func<PortalDbContext, T> query)
    {
        using var scope = Services.CreateScope();
        return query(scope.ServiceProvider.GetRequiredService<PortalDbContext>());
    }

    /// <summary>
    /// Saves a row directly, in place of the screen that would make it.
    /// </summary>
    public T Add<T>(T entity) where T : class
    {
        using var scope = Services.CreateScope();
        var db = scope.ServiceProvider.GetRequiredService<PortalDbContext>();
        db.Add(entity);
        db.SaveChanges();
        return entity;
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        SqliteConnection.ClearAllPools();
        if (Directory.Exists(_folder))
            Directory.Delete(_folder, true);
    }
}
