/*
 * Maps TempAdmissionWardDetail to Sync.TempAdmissionWardDetail and ties each row to its admission
 * through AdmissionId, with a PushDateTime default stamped to whole seconds.
 */
using Entities.SyncData;
using Microsoft.EntityFrameworkCore;
using System.Reflection.Emit;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace Data.PushDataMapping
{
	public class ApplyTempAdmissionWardDetailMapping : IEntityTypeConfiguration<TempAdmissionWardDetail>
	{
		public void Configure(EntityTypeBuilder<TempAdmissionWardDetail> builder)
		{
			builder.HasKey(d => d.Id);
			builder.ToTable("TempAdmissionWardDetail", schema: "Sync");

			builder.Property(t => t.PushDateTime).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
			builder.Property(t => t.Description).HasMaxLength(300);

			// With NoAction, deleting an admission doesn't remove its ward details, and the
			// database refuses the delete while detail rows still reference it.
			builder.HasOne(c => c.TempAdmission)
					.WithMany(a => a.TempAdmissionWardDetail)
					.HasForeignKey(f => f.AdmissionId)
					.OnDelete(DeleteBehavior.NoAction);
		}
	}
}
