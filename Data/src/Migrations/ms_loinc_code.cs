/*
 * Adds five optional text columns to the HIS.MasterService table, each with its own length limit,
 * and removes the same five on rollback. Up and Down act on the same column set, so applying and
 * then reverting leaves the table's schema as it was before.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PortalDbContext))]
    [Migration("20240212151528_ms_loinc_code")]
    public partial class ms_loinc_code : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Every added column is nullable, so rows that already exist simply get NULL and no
            // default value is needed.
            migrationBuilder.AddColumn<string>(
                name: "AbstractName",
                schema: "HIS",
                table: "MasterService",
                type: "nvarchar(500)",
                maxLength: 500,
                nullable: true);

            // This column has no maxLength and is stored as nvarchar(max), unlike the bounded
            // columns around it.
            migrationBuilder.AddColumn<string>(
                name: "BehdashtCode",
                schema: "HIS",
                table: "MasterService",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "LatinName",
                schema: "HIS",
                table: "MasterService",
                type: "nvarchar(300)",
                maxLength: 300,
                nullable: true);

            // The limit of 15 characters is enforced by the database, so longer values fail on
            // insert or update.
            migrationBuilder.AddColumn<string>(
                name: "LoincCode",
                schema: "HIS",
                table: "MasterService",
                type: "nvarchar(15)",
                maxLength: 15,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "PersianName",
                schema: "HIS",
                table: "MasterService",
                type: "nvarchar(300)",
                maxLength: 300,
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping these columns on rollback discards whatever data was stored in them.
            migrationBuilder.DropColumn(
                name: "AbstractName",
                schema: "HIS",
                table: "MasterService");

            migrationBuilder.DropColumn(
                name: "BehdashtCode",
                schema: "HIS",
                table: "MasterService");

            migrationBuilder.DropColumn(
                name: "LatinName",
                schema: "HIS",
                table: "MasterService");

            migrationBuilder.DropColumn(
                name: "LoincCode",
                schema: "HIS",
                table: "MasterService");

            migrationBuilder.DropColumn(
                name: "PersianName",
                schema: "HIS",
                table: "MasterService");
        }
    }
}
