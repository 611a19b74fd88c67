/*
 * Configures OrganizationType in the TorredorEHR schema and seeds its fixed lookup list of 29
 * rows, so that migrations insert those rows and keep them in step with this code. Codes are short
 * strings, the database fills the insert date, and ApplyTorredorEHRConfigs registers the mapping.
 */
using Entities.TorredorEHRs;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class ApplyOrganizationTypeMapping : IEntityTypeConfiguration<OrganizationType>
{
    public void Configure(EntityTypeBuilder<OrganizationType> builder)
    {
        builder.HasKey(k => k.Id);
        builder.ToTable(name: "OrganizationType", schema: "TorredorEHR");
        // The inner CONVERT with style 120 renders the current time as yyyy-mm-dd hh:mi:ss, and
        // the outer CONVERT parses it back without fractions of a second, so an insert at
        // 14:05:07.123 stores 14:05:07.000. The default applies only when the insert leaves the
        // column out.
        builder.Property(p => p.InsertDate).HasDefaultValueSql(sql: "CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
        builder.Property(p => p.Description).HasMaxLength(maxLength: 50);
        // Four characters hold every seeded code, and the longest are dotted ones such as 9.1; the
        // database rejects longer codes.
        builder.Property(p => p.OrganizationTypeCode).HasMaxLength(maxLength: 4);
        // Seed rows need explicit Ids, and editing or removing a row here produces a migration
        // that updates or deletes it. Ids and codes match up to 8, then Ids 9 to 11 carry the
        // dotted codes 9.1 to 9.3. From Id 12 onward the code therefore runs two below the Id: Id
        // 12 has code 10 and Id 29 has code 27, so the two are not interchangeable. Several names
        // end with a trailing space, which is stored as written.
        builder.HasData(
            new OrganizationType { Id = 1, OrganizationTypeCode = "1", OrganizationTypeName = "ستاد وزارت بهداشت، درمان و آموزش پزشکی " },
            new OrganizationType { Id = 2, OrganizationTypeCode = "2", OrganizationTypeName = "دانشگاه علوم پزشکی " },
            new OrganizationType { Id = 3, OrganizationTypeCode = "3", OrganizationTypeName = "شبکه شهرستان " },
            new OrganizationType { Id = 4, OrganizationTypeCode = "4", OrganizationTypeName = "مطب " },
            new OrganizationType { Id = 5, OrganizationTypeCode = "5", OrganizationTypeName = "بیمارستان " },
            new OrganizationType { Id = 6, OrganizationTypeCode = "6", OrganizationTypeName = "درمانگاه عمومی" },
            new OrganizationType { Id = 7, OrganizationTypeCode = "7", OrganizationTypeName = "درمانگاه تخصصی" },
            new OrganizationType { Id = 8, OrganizationTypeCode = "8", OrganizationTypeName = "مرکز تصويربرداري " },
            new OrganizationType { Id = 9, OrganizationTypeCode = "9.1", OrganizationTypeName = "آزمايشگاه پاتولوژي" },
            new OrganizationType { Id = 10, OrganizationTypeCode = "9.2", OrganizationTypeName = "آزمايشگاه تشخیص طبی" },
            new OrganizationType { Id = 11, OrganizationTypeCode = "9.3", OrganizationTypeName = "آزمايشگاه پاتوبیولوژي" },
            new OrganizationType { Id = 12, OrganizationTypeCode = "10", OrganizationTypeName = "داروخانه" },
            new OrganizationType { Id = 13, OrganizationTypeCode = "11", OrganizationTypeName = "مرکز هسته اي" },
            new OrganizationType { Id = 14, OrganizationTypeCode = "12", OrganizationTypeName = "مرکز توانبخشی " },
            new OrganizationType { Id = 15, OrganizationTypeCode = "13", OrganizationTypeName = "مرکز جامع توانبخشی" },
            new OrganizationType { Id = 16, OrganizationTypeCode = "14", OrganizationTypeName = "مرکز جراحی محدود" },
            new OrganizationType { Id = 17, OrganizationTypeCode = "15", OrganizationTypeName = "خانه بهداشت" },
            new OrganizationType { Id = 18, OrganizationTypeCode = "16", OrganizationTypeName = "مرکز شهري" },
            new OrganizationType { Id = 19, OrganizationTypeCode = "17", OrganizationTypeName = "پايگاه شهري" },
            new OrganizationType { Id = 20, OrganizationTypeCode = "18", OrganizationTypeName = "مرکز روستايی" },
            new OrganizationType { Id = 21, OrganizationTypeCode = "19", OrganizationTypeName = "پايگاه روستايی" },
            new OrganizationType { Id = 22, OrganizationTypeCode = "20", OrganizationTypeName = "مرکز ناباروري" },
            new OrganizationType { Id = 23, OrganizationTypeCode = "21", OrganizationTypeName = "مرکز معتادان خودمعرف" },
            new OrganizationType { Id = 24, OrganizationTypeCode = "22", OrganizationTypeName = "مرکز آمبوالنس" },
            new OrganizationType { Id = 25, OrganizationTypeCode = "23", OrganizationTypeName = "آرامستان " },
            new OrganizationType { Id = 26, OrganizationTypeCode = "24", OrganizationTypeName = "پزشکی قانونی" },
            new OrganizationType { Id = 27, OrganizationTypeCode = "25", OrganizationTypeName = "نظام پزشکی" },
            new OrganizationType { Id = 28, OrganizationTypeCode = "26", OrganizationTypeName = "مرکز بهداشتی درمانی شهري روستايی" },
            new OrganizationType { Id = 29, OrganizationTypeCode = "27", OrganizationTypeName = "پايگاه مراقبت بهداشتی مرزي" }
        );
    }
}
