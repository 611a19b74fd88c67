/*
 * Configures and starts the web application as top-level statements. It binds the settings
 * sections, registers every DbContext on the provider ActiveDatabase names, sets up Identity with
 * its cookie, the marked transient services, a JWT bearer scheme for the API, API versioning and
 * the authorization policies, and then builds the app. DatabaseStartup runs between Build and Run,
 * so the schema, admin user and first location exist before the pipeline takes its first request.
 * The options lambdas, and the settings objects they capture, are used when a context or scheme is
 * first built, not while services are registered.
 */
using System.Text;
using Asp.Versioning;
using Common;
using Common.Api.Attributes;
using Coravel;
using Data;
using Data.Contexts;
using Data.UnitOfWork;
using Entities.IdentityEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.WebEncoders;
using Microsoft.IdentityModel.Tokens;
using System.Text.Encodings.Web;
using System.Text.Unicode;
using Microsoft.EntityFrameworkCore;
using Service;
using Services;
using ViewModels.Settings;
using CookieOptions = ViewModels.Settings.CookieOptions;

var builder = WebApplication.CreateBuilder(args);
var configuration = builder.Configuration;
var services = builder.Services;

// Each section binds to the class of the same name, and services receive it as IOptions<T>. For
// example, DatabaseStartup reads AdminUserSeed this way.
services.Configure<ConnectionStrings>(configuration.GetSection(nameof(ConnectionStrings)));
services.Configure<AdminUserSeed>(configuration.GetSection(nameof(AdminUserSeed)));
services.Configure<SiteInfo>(configuration.GetSection(nameof(SiteInfo)));
services.Configure<CookieOptions>(configuration.GetSection(nameof(CookieOptions)));
services.Configure<JwtSettings>(configuration.GetSection(nameof(JwtSettings)));
services.Configure<EmailSetting>(configuration.GetSection(nameof(EmailSetting)));
services.Configure<DataProtectionOptions>(configuration.GetSection(nameof(DataProtectionOptions)));
services.Configure<UserAvatarImageOptions>(configuration.GetSection(nameof(UserAvatarImageOptions)));

// ActiveDatabase picks the provider; each context reads its connection string under its own name.
var activeDatabase = configuration.GetValue<ActiveDatabase>(nameof(ActiveDatabase));
// Read once at start-up and captured by UseDatabase. Without a ConnectionStrings section, Get
// gives null, and the branches that read it throw when a context is first configured. A missing
// ActiveDatabase key gives the enum's default value, and a value that no case names reaches the
// default branch.
var connectionStrings = configuration.GetSection(nameof(ConnectionStrings)).Get<ConnectionStrings>();
// Called from each AddDbContext lambda below with that context's name. PortalDbContext takes its
// string from the provider's ApplicationDbContextConnection. Every other context reads
// ConnectionStrings:<context name> through GetConnectionString, so SQLite and SqlServer read the
// same entry for those contexts.
void UseDatabase(DbContextOptionsBuilder options, string contextName)
{
    switch (activeDatabase)
    {
        case ActiveDatabase.SQLite:
            // A relative file name lies under the content root.
            var sqlite = new SqliteConnectionStringBuilder(contextName == nameof(PortalDbContext)
                ? connectionStrings.SQLite.ApplicationDbContextConnection
                : configuration.GetConnectionString(contextName));
            // Path.Combine keeps a rooted DataSource unchanged, so only a relative one moves. For
            // example, "db/a.db" becomes "<content root>/db/a.db".
            sqlite.DataSource = Path.Combine(builder.Environment.ContentRootPath, sqlite.DataSource);
            // SQLite creates a missing database file but not its folder, so the folder is made
            // first. CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(sqlite.DataSource));
            options.UseSqlite(sqlite.ToString());
            break;
        case ActiveDatabase.SqlServer:
            options.UseSqlServer(contextName == nameof(PortalDbContext)
                ? connectionStrings.SqlServer.ApplicationDbContextConnection
                : configuration.GetConnectionString(contextName));
            break;
        case ActiveDatabase.LocalDb:
            // The string is built from InitialCatalog and AttachDbFilename alone, and contextName
            // is not used here, so every context shares this one database.
            options.UseSqlServer($"Data Source=(LocalDB)\\MSSQLLocalDB;Initial Catalog={connectionStrings.LocalDb.InitialCatalog};AttachDbFilename={connectionStrings.LocalDb.AttachDbFilename};Integrated Security=True");
            break;
        default:
            throw new NotSupportedException($"{nameof(ActiveDatabase)} {activeDatabase} is not supported.");
    }
}

services.AddHttpContextAccessor();
// AddDbContext registers each context as scoped. The lambda runs when that context's options are
// built, not at this line.
services.AddDbContext<PortalDbContext>(o => UseDatabase(o, nameof(PortalDbContext)));
services.AddDbContext<PushDataContext>(o => UseDatabase(o, nameof(PushDataContext)));
services.AddDbContext<SyncDbContext>(o => UseDatabase(o, nameof(SyncDbContext)));
services.AddDbContext<UserLogDbContext>(o => UseDatabase(o, nameof(UserLogDbContext)));
services.AddDbContext<MedicalFilesContext>(o => UseDatabase(o, nameof(MedicalFilesContext)));
services.AddDbContext<ExaminationsDbContext>(o => UseDatabase(o, nameof(ExaminationsDbContext)));
// The stock and sales server (Rahkaran) is always a SQL Server of its own.
services.AddDbContext<RahkaranDbContext>(o => o.UseSqlServer(configuration.GetConnectionString(nameof(RahkaranDbContext))));
services.AddScoped<IUnitOfWork, UnitOfWork>();

// Read once here. A missing section leaves null, which throws when the application cookie options
// are first built.
var cookieOptions = configuration.GetSection(nameof(CookieOptions)).Get<CookieOptions>();
// Users and roles live in PortalDbContext. AddIdentity makes its application cookie the default
// scheme. ApplicationUserManager and ApplicationRoleManager serve as the UserManager<User> and
// RoleManager<Role> that DatabaseStartup resolves.
services.AddIdentity<User, Role>()
    .AddEntityFrameworkStores<PortalDbContext>()
    .AddDefaultTokenProviders()
    .AddUserManager<ApplicationUserManager>()
    .AddRoleManager<ApplicationRoleManager>();
services.ConfigureApplicationCookie(options =>
{
    options.Cookie.Name = cookieOptions.CookieName;
    options.LoginPath = cookieOptions.LoginPath;
    options.LogoutPath = cookieOptions.LogoutPath;
    options.AccessDeniedPath = cookieOptions.AccessDeniedPath;
    options.ExpireTimeSpan = cookieOptions.ExpireTimeSpan;
    options.SlidingExpiration = cookieOptions.SlidingExpiration;
});

// Every class marked ITransientDependency serves each interface it implements.
var marked = new[] { typeof(PortalDbContext).Assembly, typeof(SamanKish.Repository.SamanKishRepository).Assembly }
    .SelectMany(a => a.GetExportedTypes())
    .Where(t => t.IsClass && !t.IsAbstract && typeof(ITransientDependency).IsAssignableFrom(t));
// The query is lazy and runs in this loop over the exported types of the two named assemblies
// only. GetInterfaces also returns inherited interfaces, so each of those is registered as well,
// with a new instance on every resolve. When two classes implement one interface, a single
// injection gets the one registered last.
foreach (var type in marked)
    foreach (var contract in type.GetInterfaces().Where(i => i != typeof(ITransientDependency)))
        services.AddTransient(contract, type);

// The API (Areas/API, MedicalFiles' V1): its token is a JWT sent as "Authorization: Bearer ...",
// signed and encrypted with the keys of JwtSettings (Service.Api.JwtService). Only the actions marked
// [JwtAuthentication] use this scheme; the site keeps its cookie as the default.
var jwtSettings = configuration.GetSection(nameof(JwtSettings)).Get<JwtSettings>();
// AddAuthentication() is called with no default, so the Identity cookie stays the default scheme.
// Both keys are the UTF-8 bytes of their settings. ClockSkew zero removes the usual five-minute
// grace, so a token is refused as soon as it expires.
services.AddAuthentication().AddJwtBearer(JwtAuthenticationAttribute.Scheme, options =>
{
    options.TokenValidationParameters = new TokenValidationParameters
    {
        ValidIssuer = jwtSettings.Issuer,
        ValidAudience = jwtSettings.Audience,
        IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(jwtSettings.SecretKey)),
        TokenDecryptionKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(jwtSettings.EncrypKey)),
        ClockSkew = TimeSpan.Zero
    };
});
// The API controllers answer at api/v{version}/...; version 1 when a request names none.
services.AddApiVersioning(options =>
{
    options.DefaultApiVersion = new ApiVersion(1, 0);
    options.AssumeDefaultVersionWhenUnspecified = true;
}).AddMvc();

services.AddServiceLayer();
// AutoMapper profiles are read only from this project's assembly, the one that holds Program.
services.AddAutoMapper(_ => { }, typeof(Program).Assembly);
// In RequireLocationId, a missing session key, or a Resource that is not an HttpContext, gives
// null. Since null > 0 is false, the policy fails instead of throwing. Reading the session needs
// UseSession to run ahead of UseAuthorization.
services.AddAuthorization(options =>
{
    options.AddPolicy("DynamicPermission", policy => policy.RequireAuthenticatedUser().AddRequirements(new DynamicPermissionRequirement()));
    // The user has chosen a work place (the session's parent location).
    options.AddPolicy("RequireLocationId", policy => policy.RequireAuthenticatedUser()
        .RequireAssertion(context => (context.Resource as HttpContext)?.Session.GetInt32("ParentLocationId") > 0));
});

services.AddSession();
services.AddMemoryCache();
services.AddScheduler();
// Persian text is written as it is, not as character codes.
services.Configure<WebEncoderOptions>(o => o.TextEncoderSettings = new TextEncoderSettings(UnicodeRanges.All));
// JSON replies from controllers get an encoder allowing all ranges too, so Persian stays unescaped
// there. HTML-sensitive characters such as < and & are still escaped.
services.AddControllersWithViews()
    .AddJsonOptions(o => o.JsonSerializerOptions.Encoder = JavaScriptEncoder.Create(UnicodeRanges.All));

var app = builder.Build();

// This must come after Build, because it needs the built service provider, and before Run, so the
// first request finds the databases ready. An exception here stops the start.
await WebAppHis.DatabaseStartup.CreateAndSeedAsync(app.Services, activeDatabase);

app.UseStaticFiles();
app.UseRouting();
// The order matters: UseSession before UseAuthorization because RequireLocationId reads the
// session, and UseAuthentication before UseAuthorization so the user is known when policies are
// checked.
app.UseSession();
app.UseAuthentication();
app.UseAuthorization();
// The areas route is mapped first, so a URL whose first segment names an existing area goes into
// that area. All other URLs fall through to the default route.
app.MapControllerRoute("areas", "{area:exists}/{controller=Home}/{action=Index}/{id?}");
app.MapControllerRoute("default", "{controller=Home}/{action=Index}/{id?}");

app.Run();

public partial class Program
{
}
