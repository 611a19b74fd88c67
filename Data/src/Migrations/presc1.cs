/*
 * Reverts a schema change in the HIS schema. It removes the prescription tables, the link from
 * ServiceEvent to prescription details, and three AdmissionReason columns, working in an order
 * that keeps constraints satisfied.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    public partial class presc1 : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign key goes first because the database will not drop PrescriptionDetail
            // while a constraint on ServiceEvent still references it.
            migrationBuilder.DropForeignKey(
                name: "FK_ServiceEvent_PrescriptionDetail_PrescriptionDetailId",
                schema: "HIS",
                table: "ServiceEvent");

            migrationBuilder.DropTable(
                name: "PrescriptionDetail",
                schema: "HIS");

            migrationBuilder.DropTable(
                name: "PrescriptionSetting",
                schema: "HIS");

            migrationBuilder.DropTable(
                name: "Prescription",
                schema: "HIS");

            // The index is removed before its PrescriptionDetailId column is dropped.
            migrationBuilder.DropIndex(
                name: "IX_ServiceEvent_PrescriptionDetailId",
                schema: "HIS",
                table: "ServiceEvent");

            migrationBuilder.DropColumn(
                name: "PrescriptionDetailId",
                schema: "HIS",
                table: "ServiceEvent");

            // The three AdmissionReason drops do not depend on the prescription tables.
            migrationBuilder.DropColumn(
                name: "Code",
                schema: "HIS",
                table: "AdmissionReason");

            migrationBuilder.DropColumn(
                name: "Letter",
                schema: "HIS",
                table: "AdmissionReason");

            migrationBuilder.DropColumn(
                name: "TypeCode",
                schema: "HIS",
                table: "AdmissionReason");
        }
    }
}
