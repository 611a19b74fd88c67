/*
 * Reverts the autoservice2 schema change by dropping the HIS.AutomaticServiceDetail table and the
 * reception flag on Locations, then restoring three columns on HIS.AutomaticService. The steps run
 * in a fixed order: the columns are added first, then indexed, and only then given foreign keys to
 * HIS.MasterService, since each step needs the column it refers to.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Data;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Data.Migrations
{
    /// <inheritdoc />
    public partial class autoservice2 : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also discards every row it holds, and Up must recreate it empty.
            migrationBuilder.DropTable(
                name: "AutomaticServiceDetail",
                schema: "HIS");

            // No schema is passed here, so the column is removed from the Locations table in the
            // default schema.
            migrationBuilder.DropColumn(
                name: "EnableAutomaticServiceOnReception",
                table: "Locations");

            // The column is non-nullable, so existing AutomaticService rows receive 0.
            migrationBuilder.AddColumn<long>(
                name: "MasterServiceId",
                schema: "HIS",
                table: "AutomaticService",
                type: "bigint",
                nullable: false,
                defaultValue: 0L);

            // The column is nullable, so existing rows get NULL.
            migrationBuilder.AddColumn<long>(
                name: "MasterServiceRelatedId",
                schema: "HIS",
                table: "AutomaticService",
                type: "bigint",
                nullable: true);

            // decimal(15,2) keeps 13 integer digits and 2 decimals, so 1234.5 is stored as
            // 1234.50. Existing rows get 0.00.
            migrationBuilder.AddColumn<decimal>(
                name: "Qty",
                schema: "HIS",
                table: "AutomaticService",
                type: "decimal(15,2)",
                precision: 15,
                scale: 2,
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.CreateIndex(
                name: "IX_AutomaticService_MasterServiceId",
                schema: "HIS",
                table: "AutomaticService",
                column: "MasterServiceId");

            migrationBuilder.CreateIndex(
                name: "IX_AutomaticService_MasterServiceRelatedId",
                schema: "HIS",
                table: "AutomaticService",
                column: "MasterServiceRelatedId");

            // Restrict blocks deleting a MasterService row while an AutomaticService row still
            // points to it.
            migrationBuilder.AddForeignKey(
                name: "FK_AutomaticService_MasterService_MasterServiceId",
                schema: "HIS",
                table: "AutomaticService",
                column: "MasterServiceId",
                principalSchema: "HIS",
                principalTable: "MasterService",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            // This is a second key to the same principal table. Rows holding NULL are not checked
            // against it.
            migrationBuilder.AddForeignKey(
                name: "FK_AutomaticService_MasterService_MasterServiceRelatedId",
                schema: "HIS",
                table: "AutomaticService",
                column: "MasterServiceRelatedId",
                principalSchema: "HIS",
                principalTable: "MasterService",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }
    }
}
