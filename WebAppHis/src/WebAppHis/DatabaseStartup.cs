/*
 * Runs once at start-up, from a scope of its own, in a fixed order: on SQLite it builds each
 * context's schema and then its views, next it makes sure the admin role exists, then the admin
 * user, then that user's membership in the role, and last it adds a location to an empty Locations
 * table. Each step first checks what is already there, so starting again on the same databases
 * adds nothing. A refused Identity call throws through Check and ends the start.
 */
using Data;
using Data.Contexts;
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using ViewModels.Settings;

namespace WebAppHis
{
    /// <summary>
    /// Creates each database at start (on SQLite with its views) and seeds the admin user and role
    /// and a first centre.
    /// </summary>
    public static class DatabaseStartup
    {
        public const string FirstCentreName = "مرکز اصلی";

        public static async Task CreateAndSeedAsync(IServiceProvider services, ActiveDatabase activeDatabase)
        {
            // The contexts and the Identity managers are resolved from this scope and are disposed
            // with it when the method returns.
            using var scope = services.CreateScope();
            var provider = scope.ServiceProvider;
            // On SqlServer and LocalDb nothing is created here, so those databases must already
            // hold their tables before the role lookup below runs.
            if (activeDatabase == ActiveDatabase.SQLite)
            {
                DbContext[] contexts =
                [
                    provider.GetRequiredService<PortalDbContext>(), provider.GetRequiredService<PushDataContext>(),
                    provider.GetRequiredService<SyncDbContext>(), provider.GetRequiredService<UserLogDbContext>(),
                    provider.GetRequiredService<MedicalFilesContext>(), provider.GetRequiredService<ExaminationsDbContext>()
                ];
                foreach (var context in contexts)
                {
                    // EnsureCreatedAsync builds the schema from the model only when the database
                    // has no tables yet. A database that already has tables is left as it is, so
                    // later model changes never reach it through this call.
                    await context.Database.EnsureCreatedAsync();
                    SqliteViews.Create(context);
                }
            }

            var seed = provider.GetRequiredService<IOptions<AdminUserSeed>>().Value;
            var roleManager = provider.GetRequiredService<RoleManager<Role>>();
            var userManager = provider.GetRequiredService<UserManager<User>>();
            // The role has to exist before AddToRoleAsync below, because adding a user to a
            // missing role fails and Check throws.
            if (await roleManager.FindByNameAsync(seed.RoleName) == null)
                Check(await roleManager.CreateAsync(new Role(seed.RoleName, seed.RoleName)));
            // A user who already has this name is kept as stored: the password and other seed
            // values are not applied to it again.
            var admin = await userManager.FindByNameAsync(seed.Username);
            if (admin == null)
            {
                admin = new User
                {
                    UserName = seed.Username,
                    Email = seed.Email,
                    EmailConfirmed = true,
                    FirstName = seed.FirstName,
                    LastName = seed.LastName,
                    IsActive = true,
                    RegisterDateTime = DateTime.Now
                };
                Check(await userManager.CreateAsync(admin, seed.Password));
            }
            // This is checked apart from creation, so an existing admin who lost the role gets it
            // back on the next start.
            if (!await userManager.IsInRoleAsync(admin, seed.RoleName))
                Check(await userManager.AddToRoleAsync(admin, seed.RoleName));

            // The centres screen opens only for a user with a centre to work in, so a new
            // database gets its first centre.
            var portal = provider.GetRequiredService<PortalDbContext>();
            // Any location at all skips this seed, whatever its name, so deleting or renaming the
            // first centre later does not bring it back.
            if (!await portal.Locations.AnyAsync())
            {
                portal.Locations.Add(new Locations
                {
                    LocationName = FirstCentreName,
                    LocationTypeID = 1,
                    LocationActivityTypeID = 1,
                    InPatientAdmit = true,
                    LocationReceptionType = LocationReceptionType.GeneralDesk
                });
                await portal.SaveChangesAsync();
            }
        }

        /// <summary>
        /// Turns a failed IdentityResult into an exception whose message joins the error
        /// descriptions with "; ". For example, two password errors A and B give "A; B".
        /// </summary>
        private static void Check(IdentityResult result)
        {
            if (!result.Succeeded)
                throw new InvalidOperationException(string.Join("; ", result.Errors.Select(e => e.Description)));
        }
    }
}
