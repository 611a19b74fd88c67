using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    public partial class opAdmis1
    {
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_ServiceEvent_OpAdmission_OpAdmissionId",
                schema: "HIS",
                table: "ServiceEvent");

            migrationBuilder.DropTable(
                name: "AutomaticService",
                schema: "HIS");

            migrationBuilder.DropTable(
                name: "OpAdmission",
                schema: "HIS");

            migrationBuilder.DropTable(
                name: "ServiceEventResult",
                schema: "HIS");

            migrationBuilder.DropTable(
                name: "MasterServiceResult");

            migrationBuilder.DropIndex(
                name: "IX_ServiceEvent_OpAdmissionId",
                schema: "HIS",
                table: "ServiceEvent");

            migrationBuilder.DropColumn(
                name: "OpAdmissionId",
                schema: "HIS",
                table: "ServiceEvent");

            migrationBuilder.DropColumn(
                name: "IsDrug",
                schema: "HIS",
                table: "MasterService");

            migrationBuilder.DropColumn(
                name: "IsOpRole",
                schema: "HIS",
                table: "MasterService");
        }
    }
}
