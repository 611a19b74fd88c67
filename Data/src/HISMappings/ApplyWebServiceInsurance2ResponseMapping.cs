/*
 * Maps WebServiceInsurance2Response to HIS.WebServiceInsurance2Response, sizing the person fields
 * and linking each stored response to an admission through AdmissionId.
 */
using Entities.HIS;
using Entities.IdentityEntities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings
{
    public class ApplyWebServiceInsurance2ResponseMapping : IEntityTypeConfiguration<WebServiceInsurance2Response>
    {
        public void Configure(EntityTypeBuilder<WebServiceInsurance2Response> builder)
        {

            builder.HasKey(k => k.Id);

            builder.ToTable("WebServiceInsurance2Response", "HIS");

             builder.Property(x => x.FirstName)
                .HasMaxLength(50);

            builder.Property(x => x.LastName)
                .HasMaxLength(70);

            builder.Property(x => x.FatherName)
                .HasMaxLength(50);

            // NationalCode here and PhoneNumber next become 10- and 11-character columns; EF Core
            // does not check lengths before saving, so a longer value makes SaveChanges fail with
            // a database error.
            builder.Property(x => x.NationalCode)
                .HasMaxLength(10);

            builder.Property(x => x.PhoneNumber)
                .HasMaxLength(11);

            builder.Property(p => p.InsertDate)
                .HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))")
                ;

            builder.Property(p => p.Description)
                .HasMaxLength(300);
           
            // Many responses may belong to one admission, and Restrict keeps that admission from
            // being deleted while responses for it remain.
            builder.HasOne(c => c.Admission)
                .WithMany(a => a.WebServiceInsurance2Response)
                .HasForeignKey(f => f.AdmissionId)
                .OnDelete(DeleteBehavior.Restrict);
             

        }
    }
}
