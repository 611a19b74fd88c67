/*
 * Reverts a schema change in the HIS schema through EF Core's migration builder. Down removes one
 * foreign key, five drug tables and one index, then drops four columns from ServiceEvent,
 * MasterServiceGroupCategory and MasterService.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    public partial class drug1 : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign key from ServiceEvent into DrugsRequest goes first, because the
            // DrugsRequest table cannot be dropped below while ServiceEvent still references it.
            migrationBuilder.DropForeignKey(
                name: "FK_ServiceEvent_DrugsRequest_DrugsRequestId",
                schema: "HIS",
                table: "ServiceEvent");

            // Each DropTable and DropColumn here discards the stored data along with the
            // structure.
            migrationBuilder.DropTable(
                name: "DrugDoc",
                schema: "HIS");

            migrationBuilder.DropTable(
                name: "DrugDocDetails",
                schema: "HIS");

            migrationBuilder.DropTable(
                name: "DrugsRequestDetails",
                schema: "HIS");

            migrationBuilder.DropTable(
                name: "DrugCompany",
                schema: "HIS");

            migrationBuilder.DropTable(
                name: "DrugsRequest",
                schema: "HIS");

            migrationBuilder.DropIndex(
                name: "IX_ServiceEvent_DrugsRequestId",
                schema: "HIS",
                table: "ServiceEvent");

            // The index named for DrugsRequestId is dropped before this column, since a column
            // still covered by an index may not be removable.
            migrationBuilder.DropColumn(
                name: "DrugsRequestId",
                schema: "HIS",
                table: "ServiceEvent");

            migrationBuilder.DropColumn(
                name: "IsDrugGroup",
                schema: "HIS",
                table: "MasterServiceGroupCategory");

            migrationBuilder.DropColumn(
                name: "GenericCode",
                schema: "HIS",
                table: "MasterService");

            migrationBuilder.DropColumn(
                name: "IranCode",
                schema: "HIS",
                table: "MasterService");

            migrationBuilder.DropColumn(
                name: "TitakCode",
                schema: "HIS",
                table: "MasterService");
        }
    }
}
