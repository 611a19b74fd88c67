/*
 * Maps ServicesEventRole onto HIS.ServicesEventRole and seeds it with a fixed list of twenty roles
 * through HasData. Migrations then insert, update or delete these rows to match the list. The key,
 * the insert-time default and the description cap follow the other HIS mappings.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace Data.HISMappings
{
    public class ApplyServiceEventRolesMapping : IEntityTypeConfiguration<ServicesEventRole>
    {
        public void Configure(EntityTypeBuilder<ServicesEventRole> builder)
        {
            builder.HasKey(k => k.Id);
            builder.ToTable("ServicesEventRole", "HIS");
            builder.Property(p => p.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
            builder.Property(p => p.Description).HasMaxLength(300);
            // Seed rows must carry explicit Ids. Changing an Id here makes the next migration
            // delete the old row and insert a new one rather than update it. Ids 1 to 14 form one
            // block and 101 to 106 another. Only 1, 5, 101, 102, 104, 105 and 106 are active,
            // seven of the twenty. Ids 6 to 14 share one name with their number appended and are
            // all inactive.
            builder.HasData(
                new ServicesEventRole
                { Id = 1, IsActive = true, ServiceEventRoleName = "پزشک" },
                new ServicesEventRole
                { Id = 2, IsActive = false, ServiceEventRoleName = "جراح" },
                new ServicesEventRole
                { Id = 3, IsActive = false, ServiceEventRoleName = "کمک جراح" },
                new ServicesEventRole
                { Id = 4, IsActive = false, ServiceEventRoleName = "پزشک بیهوشی" },
                new ServicesEventRole
                { Id = 5, IsActive = true, ServiceEventRoleName = "مشاور" },
                new ServicesEventRole
                { Id = 6, IsActive = false, ServiceEventRoleName = "پزشک 6" },
                new ServicesEventRole
                { Id = 7, IsActive = false, ServiceEventRoleName = "پزشک 7" },
                new ServicesEventRole
                { Id = 8, IsActive = false, ServiceEventRoleName = "پزشک 8" },
                new ServicesEventRole
                { Id = 9, IsActive = false, ServiceEventRoleName = "پزشک 9" },
                new ServicesEventRole
                { Id = 10, IsActive = false, ServiceEventRoleName = "پزشک 10" },
                new ServicesEventRole
                { Id = 11, IsActive = false, ServiceEventRoleName = "پزشک 11" },
                new ServicesEventRole
                { Id = 12, IsActive = false, ServiceEventRoleName = "پزشک 12" },
                new ServicesEventRole
                { Id = 13, IsActive = false, ServiceEventRoleName = "پزشک 13" },
                new ServicesEventRole
                { Id = 14, IsActive = false, ServiceEventRoleName = "پزشک 14" },
                new ServicesEventRole
                { Id = 101, IsActive = true, ServiceEventRoleName = "پرستار" },
                new ServicesEventRole
                { Id = 102, IsActive = true, ServiceEventRoleName = "رادیولوژی" },
                new ServicesEventRole
                { Id = 103, IsActive = false, ServiceEventRoleName = "تکنسین" },
                new ServicesEventRole
                { Id = 104, IsActive = true, ServiceEventRoleName = "فیزیوتراپی" },
                new ServicesEventRole
                { Id = 105, IsActive = true, ServiceEventRoleName = "آزمایشگاه" },
                new ServicesEventRole
                { Id = 106, IsActive = true, ServiceEventRoleName = "راننده" }
                );
        }
    }


}
