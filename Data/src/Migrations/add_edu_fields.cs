/*
 * A migration that EF Core runs against PortalDbContext's database, placed in the migration
 * sequence by the timestamp in its Migration id. Up first widens HIS.FamillyRelation with tracking
 * and status columns, then creates HIS.EducationLevels and fills it with coded rows, and last
 * renames one relation. The operations run in the order written, and only the seed insert depends
 * on that order, because the table it writes to must already exist. Every added relation column
 * except InsertDate and IsActive is nullable, so existing relation rows need no values.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using System;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20211019091430_add_edu_fields")]
    public partial class add_edu_fields : Migration
    {
        /// <summary>
        /// Adds audit, status and tracking columns to HIS.FamillyRelation, then creates and seeds
        /// HIS.EducationLevels, then renames relation 1; each step is independent of the others.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The columns are nullable, so rows already in the table need no value for them.
            migrationBuilder.AddColumn<string>(
                name: "DeleteBy",
                table: "FamillyRelation",
                type: "nvarchar(450)",
                maxLength: 450,
                nullable: true,
                schema: "HIS");

            // datetime2 with no precision given keeps seven fractional digits (100 ns) and accepts
            // dates from year 1 through 9999, a wider range than datetime.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeleteDate",
                table: "FamillyRelation",
                type: "datetime2",
                nullable: true,
                schema: "HIS");

            // Text longer than 500 characters makes SQL Server reject the save with a truncation
            // error.
            migrationBuilder.AddColumn<string>(
                name: "Description",
                table: "FamillyRelation",
                type: "nvarchar(500)",
                maxLength: 500,
                nullable: true,
                schema: "HIS");

            // nvarchar(max) accepts text of any length but cannot be an index key column; the
            // value is stored as text, not as uniqueidentifier, so comparisons on it are string
            // comparisons.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "FamillyRelation",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            // Same unbounded text type as GuidClient, with the same limits on indexing.
            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "FamillyRelation",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            // 450 characters at 2 bytes each is 900 bytes, the widest nvarchar that fits a SQL
            // Server clustered index key, so a creator column of this size can still be indexed.
            migrationBuilder.AddColumn<string>(
                name: "InsertBy",
                table: "FamillyRelation",
                type: "nvarchar(450)",
                maxLength: 450,
                nullable: true,
                schema: "HIS");

            // Existing rows receive 0001-01-01 00:00:00, which datetime2 can hold; rows inserted
            // later must supply their own date, because this column has no SQL default.
            migrationBuilder.AddColumn<DateTime>(
                name: "InsertDate",
                table: "FamillyRelation",
                type: "datetime2",
                nullable: false,
                defaultValue: new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified),
                schema: "HIS");

            // A second creator column beside InsertBy, with the same type; nothing in this
            // migration writes either, so both are NULL on every existing relation row.
            migrationBuilder.AddColumn<string>(
                name: "InsertedBy",
                table: "FamillyRelation",
                type: "nvarchar(450)",
                maxLength: 450,
                nullable: true,
                schema: "HIS");

            // Every existing relation row becomes IsActive = false when this column is added, so
            // code that filters on IsActive will skip them until they are updated.
            migrationBuilder.AddColumn<bool>(
                name: "IsActive",
                table: "FamillyRelation",
                type: "bit",
                nullable: false,
                defaultValue: false,
                schema: "HIS");

            // SQL Server fills a rowversion column itself, including on existing rows, and changes
            // it on every update; EF uses it as the concurrency token.
            migrationBuilder.AddColumn<byte[]>(
                name: "RowVersion",
                table: "FamillyRelation",
                type: "rowversion",
                rowVersion: true,
                nullable: true,
                schema: "HIS");

            // Same 450-character size as InsertBy, so an index on this column also stays within
            // the key size limit.
            migrationBuilder.AddColumn<string>(
                name: "UpdateBy",
                table: "FamillyRelation",
                type: "nvarchar(450)",
                maxLength: 450,
                nullable: true,
                schema: "HIS");

            // Nullable with no default, so existing rows read NULL here until an update writes a
            // date.
            migrationBuilder.AddColumn<DateTime>(
                name: "UpdateDate",
                table: "FamillyRelation",
                type: "datetime2",
                nullable: true,
                schema: "HIS");

            // Paired with UpdateBy as InsertedBy is with InsertBy; both stay NULL after this
            // migration.
            migrationBuilder.AddColumn<string>(
                name: "UpdatedBy",
                table: "FamillyRelation",
                type: "nvarchar(450)",
                maxLength: 450,
                nullable: true,
                schema: "HIS");

            // Identity "1, 1" makes SQL Server number new rows from 1 in steps of 1, while
            // EducationCode is separate text, so a code need not equal its Id even though every
            // seeded row keeps them equal. Unlike FamillyRelation, this table's InsertDate has a
            // SQL default that stores the server time with the fraction dropped. IsActive is NOT
            // NULL with no default, so every insert must supply it; the seed does so with true.
            migrationBuilder.CreateTable(
                name: "EducationLevels",
                schema: "HIS",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    EducationCode = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    EducationName = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    Description = table.Column<string>(type: "nvarchar(500)", maxLength: 500, nullable: true),
                    InsertBy = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                    InsertedBy = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                    UpdatedBy = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                    InsertDate = table.Column<DateTime>(type: "datetime2", nullable: false, defaultValueSql: "CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))"),
                    UpdateBy = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                    UpdateDate = table.Column<DateTime>(type: "datetime2", nullable: true),
                    DeleteBy = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                    DeleteDate = table.Column<DateTime>(type: "datetime2", nullable: true),
                    IsActive = table.Column<bool>(type: "bit", nullable: false),
                    RowVersion = table.Column<byte[]>(type: "rowversion", rowVersion: true, nullable: true),
                    GuidController = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    GuidClient = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    // The key on Id means each seeded Id below must be unique; listing 190 twice,
                    // for example, would fail the insert and stop the migration.
                    table.PrimaryKey("PK_EducationLevels", x => x.Id);
                });

            // Ids are given explicitly even though Id is an identity column, so EF wraps this
            // insert in IDENTITY_INSERT. Afterwards the identity continues from the highest seeded
            // value, 211, so the next generated Id is 212. InsertDate is left out so its SQL
            // default fills it.
            migrationBuilder.InsertData(
                schema: "HIS",
                table: "EducationLevels",
                columns: new[] { "Id", "DeleteBy", "DeleteDate", "Description", "EducationCode", "EducationName", "GuidClient", "GuidController", "InsertBy", "InsertedBy", "IsActive", "UpdateBy", "UpdateDate", "UpdatedBy" },
                values: new object[,]
                {
                    { 1, null, null, null, "1", "بی سواد", null, null, null, null, true, null, null, null },
                    { 190, null, null, null, "190", "دانشجوی دکترای تخصصی", null, null, null, null, true, null, null, null },
                    { 211, null, null, null, "211", "فلوشیپ", null, null, null, null, true, null, null, null },
                    { 210, null, null, null, "210", "دانشجوی فلوشیپ", null, null, null, null, true, null, null, null },
                    { 201, null, null, null, "201", "فوق تخصص", null, null, null, null, true, null, null, null },
                    { 200, null, null, null, "200", "دانشجوی فوق تخصص", null, null, null, null, true, null, null, null },
                    { 171, null, null, null, "171", "تخصص", null, null, null, null, true, null, null, null },
                    { 170, null, null, null, "170", "دانشجوی تخصص", null, null, null, null, true, null, null, null },
                    { 151, null, null, null, "151", "دکترای حرفه ای", null, null, null, null, true, null, null, null },
                    { 150, null, null, null, "150", "دانشجوی دکترای حرفه ای", null, null, null, null, true, null, null, null },
                    { 141, null, null, null, "141", "کارشناسی ارشد", null, null, null, null, true, null, null, null },
                    { 140, null, null, null, "140", "دانشجوی کارشناسی ارشد", null, null, null, null, true, null, null, null },
                    { 111, null, null, null, "111", "کارشناسی", null, null, null, null, true, null, null, null },
                    { 110, null, null, null, "110", "دانشجوی کارشناسی", null, null, null, null, true, null, null, null },
                    { 101, null, null, null, "101", "کاردانی", null, null, null, null, true, null, null, null },
                    { 100, null, null, null, "100", "دانشجوی کاردانی", null, null, null, null, true, null, null, null },
                    { 6, null, null, null, "6", "دیپلم", null, null, null, null, true, null, null, null },
                    { 4, null, null, null, "4", "متوسطه", null, null, null, null, true, null, null, null },
                    { 3, null, null, null, "3", "راهنمایی", null, null, null, null, true, null, null, null },
                    { 2, null, null, null, "2", "ابتدایی", null, null, null, null, true, null, null, null },
                    { 191, null, null, null, "191", "دکترای تخصصی", null, null, null, null, true, null, null, null }
                });

            // This changes only the row whose Id is 1 and leaves every other relation name as it
            // is.
            migrationBuilder.UpdateData(
                schema: "HIS",
                table: "FamillyRelation",
                keyColumn: "Id",
                keyValue: 1,
                column: "RelationName",
                value: "بیمه شده اصلی");
        }
    }
}
