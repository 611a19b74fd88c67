/*
 * An Entity Framework Core migration that links each patient in the HIS schema to a province, city
 * and city district, and ties each city district to a city. Up adds the columns, indexes each one,
 * and then adds foreign keys that block deleting a referenced row. It also recreates the City to
 * Province key so that it blocks deletes instead of cascading them. Down undoes all of this and
 * restores the cascading key.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210624075957_chg_prvince2")]
    public partial class chg_prvince2 : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The City to Province key is dropped here and added again further down with Restrict.
            // A migration cannot change a key's delete rule in place, so it has to be dropped and
            // recreated.
            migrationBuilder.DropForeignKey(
                name: "FK_City_Province_ProvinceId",
                table: "City");

            // The three patient location columns are nullable. Existing patient rows get NULL,
            // which meets the foreign keys added below without any backfill.
            migrationBuilder.AddColumn<int>(
                name: "CityDistrictId",
                schema: "HIS",
                table: "Patient",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "CityId",
                schema: "HIS",
                table: "Patient",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "ProvinceId",
                schema: "HIS",
                table: "Patient",
                type: "int",
                nullable: true);

            // This column is required. Existing CityDistrict rows get the default of 0 as their
            // CityId when the column is added.
            migrationBuilder.AddColumn<int>(
                name: "CityId",
                table: "CityDistrict",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // Each new foreign key column gets its own index before its key is added. EF Core
            // generates one for every foreign key by convention.
            migrationBuilder.CreateIndex(
                name: "IX_Patient_CityDistrictId",
                schema: "HIS",
                table: "Patient",
                column: "CityDistrictId");

            migrationBuilder.CreateIndex(
                name: "IX_Patient_CityId",
                schema: "HIS",
                table: "Patient",
                column: "CityId");

            migrationBuilder.CreateIndex(
                name: "IX_Patient_ProvinceId",
                schema: "HIS",
                table: "Patient",
                column: "ProvinceId");

            migrationBuilder.CreateIndex(
                name: "IX_CityDistrict_CityId",
                table: "CityDistrict",
                column: "CityId");

            // With Restrict, deleting a Province that a City still references is rejected. Its
            // cities are no longer deleted along with it.
            migrationBuilder.AddForeignKey(
                name: "FK_City_Province_ProvinceId",
                table: "City",
                column: "ProvinceId",
                principalTable: "Province",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_CityDistrict_City_CityId",
                table: "CityDistrict",
                column: "CityId",
                principalTable: "City",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_Patient_City_CityId",
                schema: "HIS",
                table: "Patient",
                column: "CityId",
                principalTable: "City",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            // Unlike the other keys, which point at an Id column, this one references
            // CityDistrict's CityDistrictId column.
            migrationBuilder.AddForeignKey(
                name: "FK_Patient_CityDistrict_CityDistrictId",
                schema: "HIS",
                table: "Patient",
                column: "CityDistrictId",
                principalTable: "CityDistrict",
                principalColumn: "CityDistrictId",
                onDelete: ReferentialAction.Restrict);

            // With Restrict on all three patient keys, a province, city or district that any
            // patient still references cannot be deleted.
            migrationBuilder.AddForeignKey(
                name: "FK_Patient_Province_ProvinceId",
                schema: "HIS",
                table: "Patient",
                column: "ProvinceId",
                principalTable: "Province",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }

        /// <summary>
        /// Down works in reverse dependency order: foreign keys first, then indexes, then columns.
        /// A column cannot be dropped while a key or index still uses it.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_City_Province_ProvinceId",
                table: "City");

            migrationBuilder.DropForeignKey(
                name: "FK_CityDistrict_City_CityId",
                table: "CityDistrict");

            migrationBuilder.DropForeignKey(
                name: "FK_Patient_City_CityId",
                schema: "HIS",
                table: "Patient");

            migrationBuilder.DropForeignKey(
                name: "FK_Patient_CityDistrict_CityDistrictId",
                schema: "HIS",
                table: "Patient");

            migrationBuilder.DropForeignKey(
                name: "FK_Patient_Province_ProvinceId",
                schema: "HIS",
                table: "Patient");

            migrationBuilder.DropIndex(
                name: "IX_Patient_CityDistrictId",
                schema: "HIS",
                table: "Patient");

            migrationBuilder.DropIndex(
                name: "IX_Patient_CityId",
                schema: "HIS",
                table: "Patient");

            migrationBuilder.DropIndex(
                name: "IX_Patient_ProvinceId",
                schema: "HIS",
                table: "Patient");

            migrationBuilder.DropIndex(
                name: "IX_CityDistrict_CityId",
                table: "CityDistrict");

            migrationBuilder.DropColumn(
                name: "CityDistrictId",
                schema: "HIS",
                table: "Patient");

            migrationBuilder.DropColumn(
                name: "CityId",
                schema: "HIS",
                table: "Patient");

            migrationBuilder.DropColumn(
                name: "ProvinceId",
                schema: "HIS",
                table: "Patient");

            // This drops the CityDistrict CityId column, along with the 0 values given to existing
            // rows. The key and index on it are already gone by this point.
            migrationBuilder.DropColumn(
                name: "CityId",
                table: "CityDistrict");

            // The original cascade is restored, so deleting a Province once again deletes its City
            // rows.
            migrationBuilder.AddForeignKey(
                name: "FK_City_Province_ProvinceId",
                table: "City",
                column: "ProvinceId",
                principalTable: "Province",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);
        }
    }
}
