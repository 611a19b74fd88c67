/*
 * Extends the database schema by adding four nullable columns in the HIS schema, three on
 * LocationsDoctors and one on Insurer, with Down dropping the same four so the migration can be
 * rolled back.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PortalDbContext))]
    [Migration("20231121083424_ihio_erx_2")]
    public partial class ihio_erx_2 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so existing rows receive NULL and the column can be added to
            // a populated table without a default value.
            migrationBuilder.AddColumn<int>(
                name: "IhioCPartyId",
                schema: "HIS",
                table: "LocationsDoctors",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "IhioPartnerId",
                schema: "HIS",
                table: "LocationsDoctors",
                type: "int",
                nullable: true);

            // The bool maps to a SQL Server bit, and being nullable it holds true, false or NULL.
            migrationBuilder.AddColumn<bool>(
                name: "IsIhioSaveReception",
                schema: "HIS",
                table: "LocationsDoctors",
                type: "bit",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "RasaApiInsuranceCode",
                schema: "HIS",
                table: "Insurer",
                type: "int",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down undoes Up, and dropping a column discards whatever values were stored in it.
            migrationBuilder.DropColumn(
                name: "IhioCPartyId",
                schema: "HIS",
                table: "LocationsDoctors");

            migrationBuilder.DropColumn(
                name: "IhioPartnerId",
                schema: "HIS",
                table: "LocationsDoctors");

            migrationBuilder.DropColumn(
                name: "IsIhioSaveReception",
                schema: "HIS",
                table: "LocationsDoctors");

            // The one Insurer column is dropped separately, because Up added it to that table.
            migrationBuilder.DropColumn(
                name: "RasaApiInsuranceCode",
                schema: "HIS",
                table: "Insurer");
        }
    }
}
