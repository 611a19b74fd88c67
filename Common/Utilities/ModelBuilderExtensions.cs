using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Pluralize.NET;

namespace Common.Utilities
{
    public static class ModelBuilderExtensions
    {
        /// <summary>
        /// Every concrete public class of the assemblies that derives from or implements
        /// <typeparamref name="BaseType"/> becomes an entity.
        /// </summary>
        public static void RegisterAllEntities<BaseType>(this ModelBuilder modelBuilder, params Assembly[] assemblies)
        {
            var types = assemblies.SelectMany(a => a.GetExportedTypes())
                .Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition && typeof(BaseType).IsAssignableFrom(t));
            foreach (var type in types)
                modelBuilder.Entity(type);
        }

        /// <summary>
        /// Applies every IEntityTypeConfiguration of the assemblies.
        /// </summary>
        public static void RegisterEntityTypeConfiguration(this ModelBuilder modelBuilder, params Assembly[] assemblies)
        {
            foreach (var assembly in assemblies)
                modelBuilder.ApplyConfigurationsFromAssembly(assembly);
        }

        /// <summary>
        /// No cascade deletes: a row that others point to can't be deleted until they are.
        /// </summary>
        public static void AddRestrictDeleteBehaviorConvention(this ModelBuilder modelBuilder)
        {
            var foreignKeys = modelBuilder.Model.GetEntityTypes().SelectMany(e => e.GetForeignKeys())
                .Where(fk => !fk.IsOwnership && fk.DeleteBehavior == DeleteBehavior.Cascade);
            foreach (var foreignKey in foreignKeys)
                foreignKey.DeleteBehavior = DeleteBehavior.Restrict;
        }

        /// <summary>
        /// A Guid key named Id gets a sequential Guid from the database.
        /// </summary>
        public static void AddSequentialGuidForIdConvention(this ModelBuilder modelBuilder)
        {
            foreach (var property in modelBuilder.Model.GetEntityTypes().SelectMany(e => e.GetProperties())
                         .Where(p => p.Name == "Id" && p.ClrType == typeof(Guid) && p.IsPrimaryKey()))
                property.SetDefaultValueSql("NEWSEQUENTIALID()");
        }

        /// <summary>
        /// Each table is named with the plural of its entity's name.
        /// </summary>
        public static void AddPluralizingTableNameConvention(this ModelBuilder modelBuilder)
        {
            var pluralizer = new Pluralizer();
            foreach (var entityType in modelBuilder.Model.GetEntityTypes().Where(e => !e.IsOwned() && e.BaseType == null))
                entityType.SetTableName(pluralizer.Pluralize(entityType.GetTableName() ?? entityType.ClrType.Name));
        }
    }
}
