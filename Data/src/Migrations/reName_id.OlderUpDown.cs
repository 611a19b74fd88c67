using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    public partial class reName_id : Migration
    {
#if REPEATED_MEMBER
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The constraint and the index must go before the column, because SQL Server refuses
            // to drop a column they still reference.
            migrationBuilder.DropForeignKey(
                name: "FK_SalesOwnerWarehouseLocations_BusinessPartners_SalesOwnerBusinessPartnerId",
                table: "SalesOwnerWarehouseLocations");

            migrationBuilder.DropIndex(
                name: "IX_SalesOwnerWarehouseLocations_SalesOwnerBusinessPartnerId",
                table: "SalesOwnerWarehouseLocations");

            migrationBuilder.DropColumn(
                name: "SalesOwnerBusinessPartnerId",
                table: "SalesOwnerWarehouseLocations");

            migrationBuilder.CreateIndex(
                name: "IX_SalesOwnerWarehouseLocations_SalesOwnerId",
                table: "SalesOwnerWarehouseLocations",
                column: "SalesOwnerId");

            // Deleting a business partner now also deletes its warehouse locations. Every existing
            // SalesOwnerId must already match a BusinessPartnerId, or adding this constraint
            // fails.
            migrationBuilder.AddForeignKey(
                name: "FK_SalesOwnerWarehouseLocations_BusinessPartners_SalesOwnerId",
                table: "SalesOwnerWarehouseLocations",
                column: "SalesOwnerId",
                principalTable: "BusinessPartners",
                principalColumn: "BusinessPartnerId",
                onDelete: ReferentialAction.Cascade);
        }
#endif

#if REPEATED_MEMBER
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down undoes Up in reverse order: constraint, then index, then the restored column.
            migrationBuilder.DropForeignKey(
                name: "FK_SalesOwnerWarehouseLocations_BusinessPartners_SalesOwnerId",
                table: "SalesOwnerWarehouseLocations");

            migrationBuilder.DropIndex(
                name: "IX_SalesOwnerWarehouseLocations_SalesOwnerId",
                table: "SalesOwnerWarehouseLocations");

            // Existing rows get 0 here, so when the table has rows, the foreign key added below
            // requires a business partner with id 0.
            migrationBuilder.AddColumn<int>(
                name: "SalesOwnerBusinessPartnerId",
                table: "SalesOwnerWarehouseLocations",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.CreateIndex(
                name: "IX_SalesOwnerWarehouseLocations_SalesOwnerBusinessPartnerId",
                table: "SalesOwnerWarehouseLocations",
                column: "SalesOwnerBusinessPartnerId");

            migrationBuilder.AddForeignKey(
                name: "FK_SalesOwnerWarehouseLocations_BusinessPartners_SalesOwnerBusinessPartnerId",
                table: "SalesOwnerWarehouseLocations",
                column: "SalesOwnerBusinessPartnerId",
                principalTable: "BusinessPartners",
                principalColumn: "BusinessPartnerId",
                onDelete: ReferentialAction.Cascade);
        }
#endif
    }
}
