/*
 * Entity Framework Core migration that removes the link between BillingAccount and Locations in
 * the HIS schema. Up drops the foreign key, then its index, then both location columns. Down
 * rebuilds them in reverse order.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210620052204_remove_bill_location")]
    public partial class remove_bill_location : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the constraint first frees the index and column it uses, so the later drops
            // can succeed.
            migrationBuilder.DropForeignKey(
                name: "FK_BillingAccount_Locations_LocationsLocationID",
                schema: "HIS",
                table: "BillingAccount");

            migrationBuilder.DropIndex(
                name: "IX_BillingAccount_LocationsLocationID",
                schema: "HIS",
                table: "BillingAccount");

            // LocationId has no key or index of its own here, so it is dropped directly.
            migrationBuilder.DropColumn(
                name: "LocationId",
                schema: "HIS",
                table: "BillingAccount");

            migrationBuilder.DropColumn(
                name: "LocationsLocationID",
                schema: "HIS",
                table: "BillingAccount");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Restored rows all get 0, since the values dropped in Up are not recovered.
            migrationBuilder.AddColumn<int>(
                name: "LocationId",
                schema: "HIS",
                table: "BillingAccount",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // Nullable, so existing rows can hold null without breaking the foreign key added
            // below.
            migrationBuilder.AddColumn<int>(
                name: "LocationsLocationID",
                schema: "HIS",
                table: "BillingAccount",
                type: "int",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_BillingAccount_LocationsLocationID",
                schema: "HIS",
                table: "BillingAccount",
                column: "LocationsLocationID");

            // Added last, once its column and index exist. Restrict refuses deleting a Locations
            // row still referenced here.
            migrationBuilder.AddForeignKey(
                name: "FK_BillingAccount_Locations_LocationsLocationID",
                schema: "HIS",
                table: "BillingAccount",
                column: "LocationsLocationID",
                principalTable: "Locations",
                principalColumn: "LocationID",
                onDelete: ReferentialAction.Restrict);
        }
    }
}
