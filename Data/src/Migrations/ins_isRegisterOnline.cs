/*
 * Changes the HIS.InsurersLocations link table with an Entity Framework Core migration. Up
 * switches the InsurerID and LocationID columns and their indexes to "Id" casing and adds a
 * nullable IsRegisteredOnline flag, and Down undoes each step. Both directions drop the two
 * foreign keys first and re-create them last, because the constraint names carry the column
 * spelling and the constraints point at the columns being renamed.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Data;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20240219072951_ins_isRegisterOnline")]
    public partial class ins_isRegisterOnline : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The foreign keys come off before any rename, so no constraint still refers to the
            // old column names while they change.
            migrationBuilder.DropForeignKey(
                name: "FK_InsurersLocations_Insurer_InsurerID",
                table: "InsurersLocations",
                schema: "HIS");

            migrationBuilder.DropForeignKey(
                name: "FK_InsurersLocations_Locations_LocationID",
                table: "InsurersLocations",
                schema: "HIS");

            // Only the casing of the column name changes, and the data in the column stays as it
            // is.
            migrationBuilder.RenameColumn(
                name: "LocationID",
                table: "InsurersLocations",
                newName: "LocationId",
                schema: "HIS");

            migrationBuilder.RenameColumn(
                name: "InsurerID",
                table: "InsurersLocations",
                newName: "InsurerId",
                schema: "HIS");

            // Index names follow the "IX_table_column" pattern, so they are renamed to match the
            // new column casing, while the indexes themselves are kept.
            migrationBuilder.RenameIndex(
                name: "IX_InsurersLocations_LocationID",
                table: "InsurersLocations",
                newName: "IX_InsurersLocations_LocationId",
                schema: "HIS");

            migrationBuilder.RenameIndex(
                name: "IX_InsurersLocations_InsurerID",
                table: "InsurersLocations",
                newName: "IX_InsurersLocations_InsurerId",
                schema: "HIS");

            // The column is a nullable bit, so existing rows receive NULL and no default value is
            // needed; NULL stays distinct from false.
            migrationBuilder.AddColumn<bool>(
                name: "IsRegisteredOnline",
                table: "InsurersLocations",
                type: "bit",
                nullable: true,
                schema: "HIS");

            // The key is re-created on the renamed column under the new name, and Restrict refuses
            // to delete an Insurer that still has rows here.
            migrationBuilder.AddForeignKey(
                name: "FK_InsurersLocations_Insurer_InsurerId",
                table: "InsurersLocations",
                column: "InsurerId",
                principalTable: "Insurer",
                schema: "HIS",
                principalSchema: "HIS",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            // The same holds for Locations: a location that any row here references cannot be
            // deleted.
            migrationBuilder.AddForeignKey(
                name: "FK_InsurersLocations_Locations_LocationId",
                table: "InsurersLocations",
                column: "LocationId",
                principalTable: "Locations",
                schema: "HIS",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down drops the foreign keys under the names Up gave them, and they must go before
            // the columns are renamed back.
            migrationBuilder.DropForeignKey(
                name: "FK_InsurersLocations_Insurer_InsurerId",
                table: "InsurersLocations",
                schema: "HIS");

            migrationBuilder.DropForeignKey(
                name: "FK_InsurersLocations_Locations_LocationId",
                table: "InsurersLocations",
                schema: "HIS");

            // Dropping the column discards every stored IsRegisteredOnline value, so rolling back
            // and then reapplying leaves all rows NULL.
            migrationBuilder.DropColumn(
                name: "IsRegisteredOnline",
                table: "InsurersLocations",
                schema: "HIS");

            // These renames restore the original "ID" spelling for both columns.
            migrationBuilder.RenameColumn(
                name: "LocationId",
                table: "InsurersLocations",
                newName: "LocationID",
                schema: "HIS");

            migrationBuilder.RenameColumn(
                name: "InsurerId",
                table: "InsurersLocations",
                newName: "InsurerID",
                schema: "HIS");

            // The index names are restored to match the restored column names.
            migrationBuilder.RenameIndex(
                name: "IX_InsurersLocations_LocationId",
                table: "InsurersLocations",
                newName: "IX_InsurersLocations_LocationID",
                schema: "HIS");

            migrationBuilder.RenameIndex(
                name: "IX_InsurersLocations_InsurerId",
                table: "InsurersLocations",
                newName: "IX_InsurersLocations_InsurerID",
                schema: "HIS");

            // The constraints return under their original names with the same Restrict behavior,
            // which leaves the schema as it was before Up.
            migrationBuilder.AddForeignKey(
                name: "FK_InsurersLocations_Insurer_InsurerID",
                table: "InsurersLocations",
                column: "InsurerID",
                principalTable: "Insurer",
                schema: "HIS",
                principalSchema: "HIS",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_InsurersLocations_Locations_LocationID",
                table: "InsurersLocations",
                column: "LocationID",
                principalTable: "Locations",
                schema: "HIS",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }
    }
}
