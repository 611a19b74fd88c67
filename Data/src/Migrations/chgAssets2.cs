/*
 * Adds a required integer LocationID column to the Shops and GoodsCategory tables in the Assets
 * schema, indexes it, and ties it to LocationID in Locations. Up adds the columns, then the
 * indexes, then the foreign keys, so each step finds what it depends on. Down removes the same
 * objects in the reverse dependency order.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210507184459_chgAssets2")]
    public partial class chgAssets2 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows receive 0. The foreign keys added below therefore need either empty
            // tables or a Locations row whose LocationID is 0.
            migrationBuilder.AddColumn<int>(
                name: "LocationID",
                schema: "Assets",
                table: "Shops",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "LocationID",
                schema: "Assets",
                table: "GoodsCategory",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // Each new LocationID column gets its own index, created before the constraint that
            // uses that column.
            migrationBuilder.CreateIndex(
                name: "IX_Shops_LocationID",
                schema: "Assets",
                table: "Shops",
                column: "LocationID");

            migrationBuilder.CreateIndex(
                name: "IX_GoodsCategory_LocationID",
                schema: "Assets",
                table: "GoodsCategory",
                column: "LocationID");

            // With Restrict, a Locations row cannot be deleted while any shop or goods category
            // still points to it.
            migrationBuilder.AddForeignKey(
                name: "FK_GoodsCategory_Locations_LocationID",
                schema: "Assets",
                table: "GoodsCategory",
                column: "LocationID",
                principalTable: "Locations",
                principalColumn: "LocationID",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_Shops_Locations_LocationID",
                schema: "Assets",
                table: "Shops",
                column: "LocationID",
                principalTable: "Locations",
                principalColumn: "LocationID",
                onDelete: ReferentialAction.Restrict);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Foreign keys are dropped first, because the indexes and columns below cannot be
            // removed while a constraint still uses them.
            migrationBuilder.DropForeignKey(
                name: "FK_GoodsCategory_Locations_LocationID",
                schema: "Assets",
                table: "GoodsCategory");

            migrationBuilder.DropForeignKey(
                name: "FK_Shops_Locations_LocationID",
                schema: "Assets",
                table: "Shops");

            migrationBuilder.DropIndex(
                name: "IX_Shops_LocationID",
                schema: "Assets",
                table: "Shops");

            migrationBuilder.DropIndex(
                name: "IX_GoodsCategory_LocationID",
                schema: "Assets",
                table: "GoodsCategory");

            // Columns go last, after no index or constraint refers to them.
            migrationBuilder.DropColumn(
                name: "LocationID",
                schema: "Assets",
                table: "Shops");

            migrationBuilder.DropColumn(
                name: "LocationID",
                schema: "Assets",
                table: "GoodsCategory");
        }
    }
}
