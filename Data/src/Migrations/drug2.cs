/*
 * Reverts a schema change in the HIS schema: Down removes the dosage-type link from ServiceEvent,
 * deletes the drug profile and dosage type tables, and strips order and contact columns from
 * ServiceEvent and DrugCompany. The steps run in sequence, so each constraint or index is removed
 * before the object it depends on.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    public partial class drug2 : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign key goes first because while it exists, ServiceEvent still references
            // DrugDosageType and that table could not be dropped.
            migrationBuilder.DropForeignKey(
                name: "FK_ServiceEvent_DrugDosageType_DrugDosageTypeId",
                schema: "HIS",
                table: "ServiceEvent");

            // Details are dropped before DoctorDrugProfile so that, if details rows point at a
            // profile, the parent drop is not blocked.
            migrationBuilder.DropTable(
                name: "DoctorDrugProfileDetails",
                schema: "HIS");

            migrationBuilder.DropTable(
                name: "DrugDosageType",
                schema: "HIS");

            migrationBuilder.DropTable(
                name: "DoctorDrugProfile",
                schema: "HIS");

            // The index covers DrugDosageTypeId, so it is removed before that column is dropped.
            migrationBuilder.DropIndex(
                name: "IX_ServiceEvent_DrugDosageTypeId",
                schema: "HIS",
                table: "ServiceEvent");

            migrationBuilder.DropColumn(
                name: "DrugDosageTypeId",
                schema: "HIS",
                table: "ServiceEvent");

            migrationBuilder.DropColumn(
                name: "DrugOrder",
                schema: "HIS",
                table: "ServiceEvent");

            // Dropping these columns discards the contact values stored in them, and nothing here
            // copies them elsewhere first.
            migrationBuilder.DropColumn(
                name: "Accounting",
                schema: "HIS",
                table: "DrugCompany");

            migrationBuilder.DropColumn(
                name: "AccountingPhone",
                schema: "HIS",
                table: "DrugCompany");

            migrationBuilder.DropColumn(
                name: "Manager",
                schema: "HIS",
                table: "DrugCompany");

            migrationBuilder.DropColumn(
                name: "ManagerPhone",
                schema: "HIS",
                table: "DrugCompany");

            migrationBuilder.DropColumn(
                name: "SaleMan",
                schema: "HIS",
                table: "DrugCompany");

            migrationBuilder.DropColumn(
                name: "SaleManPhone",
                schema: "HIS",
                table: "DrugCompany");
        }
    }
}
