/*
 * Updates the schema of the database mapped by PortalDbContext: it adds a required integer column
 * to the Locations table and creates a new HosDiskTemp table. The DbContext attribute ties the
 * migration to that context, and the Migration attribute's timestamped id sets its place in the
 * chain of migrations the EF Core tooling applies. Up runs its two steps in order within that
 * migration, and the steps are independent of each other: neither touches the other's table.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PortalDbContext))]
    [Migration("20240408123423_HosDisk1")]
    public partial class HosDisk1 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is NOT NULL, so rows already in Locations need a value when it is added;
            // defaultValue 0 fills every existing row with 0 and becomes the column's SQL default
            // for inserts that omit it, whereas a NOT NULL column with no default could not be
            // added to a table that already has rows.
            migrationBuilder.AddColumn<int>(
                name: "MaxDayCanGetService",
                table: "Locations",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // Columns fall into groups: Old-prefixed values, End-prefixed values, and audit fields
            // (CreatedBy, UpdatedBy, CreatedDate, UpdatedDate). Value types use different storage
            // across the groups: OldBreachDate, OldTransferLogDate and OldOtherDate are
            // nvarchar(max) strings, the End...Date and End...Time values are bigint, and
            // CreatedDate and UpdatedDate are datetime2. The int and bigint columns marked
            // nullable false have no default, so any insert, whether through EF or raw SQL, must
            // supply them. HosId is a plain nullable bigint with no foreign key declared, so the
            // database does not check it against any other table. The nvarchar(max) columns cannot
            // serve as SQL Server index key columns.
            migrationBuilder.CreateTable(
                name: "HosDiskTemp",
                columns: table => new
                {
                    Id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    HosId = table.Column<long>(type: "bigint", nullable: true),
                    HosDiskExteralId = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    HosDiskId = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    TotalCapacity = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OldCode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OldName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OldNote = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OldStatus = table.Column<int>(type: "int", nullable: false),
                    OldLinkType = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OldBreachType = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OldBreachDate = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OldEncryptionStatus = table.Column<int>(type: "int", nullable: false),
                    OldEncrypted = table.Column<int>(type: "int", nullable: false),
                    OldEncs = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OldTransferLog = table.Column<int>(type: "int", nullable: false),
                    OldTransferLogNote = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OldTransferLogFile = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OldTransferLogDate = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OldOther = table.Column<int>(type: "int", nullable: false),
                    OldOtherNote = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OldProcessStatus = table.Column<int>(type: "int", nullable: false),
                    OldOtherDate = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OldReported = table.Column<int>(type: "int", nullable: false),
                    OldOtherFile = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OldEncd = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OldEncdc = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OldEncm = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OldEncw = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OldUserId = table.Column<long>(type: "bigint", nullable: false),
                    OldCreatedOn = table.Column<long>(type: "bigint", nullable: false),
                    OldUpdateUserId = table.Column<long>(type: "bigint", nullable: false),
                    OldUpdateOn = table.Column<long>(type: "bigint", nullable: false),
                    OldDeleteUserId = table.Column<long>(type: "bigint", nullable: false),
                    OldHospitalId = table.Column<int>(type: "int", nullable: true),
                    Deleted = table.Column<int>(type: "int", nullable: false),
                    EndDiskName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    EndStatus = table.Column<int>(type: "int", nullable: false),
                    EndDiskDateProcess = table.Column<long>(type: "bigint", nullable: false),
                    EndDiskDateReported = table.Column<long>(type: "bigint", nullable: false),
                    EndDiskDetectionDate = table.Column<long>(type: "bigint", nullable: false),
                    EndReadonlyTime = table.Column<long>(type: "bigint", nullable: false),
                    EndUserId = table.Column<long>(type: "bigint", nullable: false),
                    EndWriteTime = table.Column<long>(type: "bigint", nullable: false),
                    EndHospitalId = table.Column<int>(type: "int", nullable: false),
                    CreatedBy = table.Column<long>(type: "bigint", nullable: false),
                    UpdatedBy = table.Column<long>(type: "bigint", nullable: false),
                    CreatedDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedDate = table.Column<DateTime>(type: "datetime2", nullable: false)
                },
                constraints: table =>
                {
                    // Id is the only key. Its SqlServer:Identity annotation "1, 1" makes SQL
                    // Server generate values starting at 1 and increasing by 1, so inserts must
                    // leave Id unset. EF Core's SQL Server provider creates the primary key as
                    // clustered unless configured otherwise.
                    table.PrimaryKey("PK_HosDiskTemp", x => x.Id);
                });
        }
    }
}
