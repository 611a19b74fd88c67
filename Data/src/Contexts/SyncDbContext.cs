/*
 * EF Core context for sync data that maps seven database views as keyless query types, applies
 * temp-table configuration, and adds SQLite defaults when running on SQLite. On save, it stamps
 * each newly added entity implementing IPushTempDataEntity<int> with one shared push time and the
 * request's IP address before the base save runs. It also defines a reflection-based pass that
 * normalizes string properties on added or modified entries.
 */
using Common.Utilities;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations.Schema;
using ViewModels.SyncDbViewmodel;
using Entities.BaseEntities;
using Data.PushDataMapping;

namespace Data.Contexts;

public class SyncDbContext : DbContext
{
    private readonly IHttpContextAccessor _accessor;
    
    public SyncDbContext(DbContextOptions<SyncDbContext> options, IHttpContextAccessor accessor)
        : base(options)
    {
        _accessor = accessor;
    }

    protected override void OnModelCreating(ModelBuilder builder)
    {
        base.OnModelCreating(builder);

        builder.Entity<SyncRolesView>(v =>
        {
            // Keyless views are never tracked and cannot be saved; they serve only queries against
            // the named database view.
            v.HasNoKey();
            v.ToView("SyncRolesView");
        });

        builder.Entity<SyncRoleClaimView>(v =>
        {
            v.HasNoKey();
            v.ToView("SyncRoleClaimView");
        });

        builder.Entity<SyncUsersView>(v =>
        {
            v.HasNoKey();
            v.ToView("SyncUsersView");
        });

        builder.Entity<SyncDoctorsView>(v =>
        {
            v.HasNoKey();
            v.ToView("SyncDoctorsView");
        });

        builder.Entity<SyncMasterServiceView>(v =>
        {
            v.HasNoKey();
            v.ToView("SyncMasterServiceView");
        });

        builder.Entity<SyncLocationRoleView>(v =>
        {
            v.HasNoKey();
            v.ToView("SyncLocationRoleView");
        });

        builder.Entity<SyncUserRoleView>(v =>
        {
            v.HasNoKey();
            v.ToView("SyncUserRoleView");
        });

        // Runs after the view mappings, and the SQLite defaults run last and only when the
        // configured provider is SQLite.
        builder.ApplyTempTableConfigs();
        if (Database.IsSqlite()) builder.ApplySqliteDefaults();
    }

    public override async Task<int> SaveChangesAsync(CancellationToken cancellationToken = default)
    {

        // Stamping has to happen before the base save so the values land in the same INSERT;
        // SaveChanges and the two-argument async overload are not overridden here, so they skip
        // it.
        AuditFields();

        return await base.SaveChangesAsync(true, cancellationToken);
    }

    private void ApplyCorrectYeKe()
    {
        // Only added or modified entries are cleaned; unchanged and deleted ones keep their
        // values.
        var allEntityEntries = ChangeTracker
            .Entries()
            .Where(x => new[] { EntityState.Added, EntityState.Modified }
            .Contains(x.State));

        foreach (var entityEntry in allEntityEntries)
        {


            if (entityEntry.Entity == null)
            {
                continue;
            }

            var properties = entityEntry.Entity.GetType().GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.PropertyType == typeof(string));

            PropertyReflector propertyReflector = new PropertyReflector();

            foreach (var item in properties)
            {
                var propertyName = item.Name;

                var val = propertyReflector.GetValue(entityEntry.Entity, propertyName);

                if (val != null)
                {
                    var cleanString = StringExtensions.CleanString(val.ToString());

                    // Writing back only when the cleaned text differs leaves unaffected properties
                    // untouched.
                    if (cleanString == val.ToString())
                    {
                        continue;
                    }

                    propertyReflector.SetValue(entityEntry.Entity, propertyName, cleanString);

                }

            }
        }

    }

    private void AuditFields()
    {
        var userId = _accessor.HttpContext?.User?.Identity?.GetUserId();

        var username = _accessor.HttpContext?.User?.Identity?.Name;

        // Read once, so every entity added in one save gets the same local-time timestamp.
        var dateTime = DateTime.Now;

        string? ipAddress = _accessor.HttpContext.GetRemoteIpAddress(true).ToString();


        // Only entries implementing IPushTempDataEntity<int> are visited; other entity types
        // receive no push fields.
        foreach (var entry in ChangeTracker.Entries<IPushTempDataEntity<int>>())
        {
            switch (entry.State)
            {
                case EntityState.Added:

                    entry.Entity.PushDateTime = dateTime;
                    entry.Entity.IpAddress = ipAddress;

                    break;

                case EntityState.Modified:


                    break;
            }
        }
    }

    //ViewModel

    #region -- ViewModel [Admin] -----------------------

    //View
    [NotMapped]
    public virtual DbSet<SyncRolesView> SyncRolesView { get; set; }

    [NotMapped]
    public virtual DbSet<SyncRoleClaimView> SyncRoleClaimView { get; set; }

    [NotMapped]
    public virtual DbSet<SyncUsersView> SyncUsersView { get; set; }

    [NotMapped]
    public virtual DbSet<SyncDoctorsView> SyncDoctorsView { get; set; }

    /// <summary>
    /// SyncLocationRoleView and SyncUserRoleView are mapped above without a set here; they remain
    /// queryable through Set&lt;T&gt;().
    /// </summary>
    [NotMapped]
    public virtual DbSet<SyncMasterServiceView> SyncMasterServiceView { get; set; }




    #endregion
}
