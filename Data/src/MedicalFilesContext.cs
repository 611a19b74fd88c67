/*
 * An EF Core context for medical files whose model is built from the entity types and
 * configurations in the assembly that holds IEntityMedical. Each SaveChangesAsync call first
 * passes every public read-write string property of added or modified entries through CleanString.
 * It then stamps audit fields on BaseEntity entries with the current user, time and remote IP
 * taken from the HTTP context, and only then writes to the database.
 */
using Common.Utilities;
using Entities;
using Entities.BaseEntities;
using Entities.MedicalFilesEntities;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using System.Reflection;

namespace Data;
public class MedicalFilesContext(DbContextOptions<MedicalFilesContext> options, IHttpContextAccessor accessor) : DbContext(options)
{
    private readonly IHttpContextAccessor _accessor = accessor;

    public virtual DbSet<MedicalFile>? MedicalFiles { get; set; }

    protected override void OnModelCreating(ModelBuilder builder)
    {
        base.OnModelCreating(builder);
        // Entity registration and configuration scanning both use this one assembly, so entity
        // types from other assemblies are not picked up by this context.
        var assembly = typeof(IEntityMedical).Assembly;
        builder.RegisterAllEntities<IEntityMedical>(assembly);
        builder.RegisterEntityTypeConfiguration(assembly);
        builder.AddRestrictDeleteBehaviorConvention();
        builder.AddSequentialGuidForIdConvention();
        builder.AddPluralizingTableNameConvention();
    }

    public override async Task<int> SaveChangesAsync(CancellationToken cancellationToken = default)
    {
        // Cleanup runs before auditing, so the user name written into InsertBy or UpdateBy is
        // stored as given and is not passed through CleanString.
        ApplyCorrectYeKe();
        AuditFields();
        return await base.SaveChangesAsync(acceptAllChangesOnSuccess: true, cancellationToken: cancellationToken);
    }

    private void ApplyCorrectYeKe()
    {
        var changedEntities = ChangeTracker.Entries()
                .Where(x => x.State == EntityState.Added || x.State == EntityState.Modified);
        foreach (var item in changedEntities)
        {
            if (item.Entity is null)
                continue;
            // Only public instance properties of type string with both a getter and a setter are
            // considered; read-only and non-string members are left alone.
            var properties = item.Entity.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.CanWrite && p.PropertyType == typeof(string));
            var reflector = new PropertyReflector();
            foreach (var property in properties)
            {
                var propName = property.Name;
                var value = reflector.GetValue(item.Entity, propName);
                if (value == null)
                    continue;
                var newVal = value.ToString()!.CleanString();
                // Only values that CleanString actually changes are written back, so unchanged
                // properties are not reassigned.
                if (newVal == value.ToString())
                    continue;
                reflector.SetValue(item.Entity, propName, newVal);
            }
        }
    }

    private void AuditFields()
    {
        var userId = _accessor.HttpContext?.User?.Identity?.GetUserId();
        var userName = _accessor.HttpContext?.User?.Identity?.Name;
        // One timestamp is taken before the loop, so every row saved in this call gets the same
        // local time.
        var now = DateTime.Now;
        // Unlike the user lookups above, this dereferences HttpContext directly, so saving needs
        // an active request context.
        var remoteIp = _accessor.HttpContext!.GetRemoteIpAddress(true).ToString();

        // Entries that are neither Added nor Modified, such as Deleted or Unchanged, fall through
        // the switch untouched, and IsActive is set to true only on insert.
        foreach (var entry in ChangeTracker.Entries<BaseEntity>())
        {
            switch (entry.State)
            {
                case EntityState.Added:
                    entry.Entity.InsertDate = now;
                    entry.Entity.InsertBy = userName;
                    entry.Entity.InsertedBy = userId;
                    entry.Entity.IsActive = true;
                    entry.Entity.InsertIpAddress = remoteIp;
                    break;
                case EntityState.Modified:
                    entry.Entity.UpdateDate = now;
                    entry.Entity.UpdateBy = userName;
                    entry.Entity.UpdatedBy = userId;
                    entry.Entity.UpdateIpAddress = remoteIp;
                    break;
            }
        }
    }
}
