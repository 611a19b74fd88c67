/*
 * Maps the dosage type entity to a table named after the class in the HIS schema, keyed on Id,
 * with names of at most 100 characters, and seeds seven fixed dosage rows through migrations.
 */
using Entities.Drugstores;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;
public class ApplyDrugDosageMapping : IEntityTypeConfiguration<DrugDosageType>
{
    public void Configure(EntityTypeBuilder<DrugDosageType> builder)
    {
        #region Keys / Indexes
        builder.HasKey(d => d.Id);
        #endregion
        builder.ToTable(nameof(DrugDosageType), "HIS");

        builder.Property(p => p.Name).HasMaxLength(100);
        #region Relations
        // Seed rows must carry explicit Ids, here 1 to 7. Migrations match seed rows by Id, so
        // editing a name becomes an update, while changing an Id deletes one row and inserts
        // another.
        builder.HasData(
                new DrugDosageType() { Name = "-", Id = 1, IsActive = true},
                new DrugDosageType() { Name = "1-یکبار در روز", Id = 2, IsActive = true},
                new DrugDosageType() { Name = "2-دو بار در روز", Id = 3, IsActive = true},
                new DrugDosageType() { Name = "3-سه بار در روز", Id = 4, IsActive = true},
                new DrugDosageType() { Name = "4-چهار بار در روز", Id = 5, IsActive = true},
                new DrugDosageType() { Name = "هفته ای یک عدد ", Id = 6, IsActive = true},
                new DrugDosageType() { Name = "دو هفته یکبار", Id = 7, IsActive = true}
            );

        #endregion
    }

    #region Constructor

    public ApplyDrugDosageMapping()
    {

    }
    #endregion
}
