#nullable disable

using Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace Data.Migrations
{
    partial class crm1
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_HrRequest_Locations_LocationId",
                schema: "HR",
                table: "HrRequest");

            migrationBuilder.DropTable(
                name: "BlackListPhoneNumber",
                schema: "CRM");

            migrationBuilder.DropTable(
                name: "CrmCustomer",
                schema: "CRM");

            migrationBuilder.DropTable(
                name: "CrmPerson",
                schema: "CRM");

            migrationBuilder.DropTable(
                name: "CrmSMS",
                schema: "CRM");

            migrationBuilder.DropIndex(
                name: "IX_HrRequest_LocationId",
                schema: "HR",
                table: "HrRequest");

            migrationBuilder.DropColumn(
                name: "DefaultServerName",
                table: "Locations");

            migrationBuilder.DropColumn(
                name: "SmsPassword",
                table: "Locations");

            migrationBuilder.DropColumn(
                name: "SmsPhoneNumber",
                table: "Locations");

            migrationBuilder.DropColumn(
                name: "SmsProvider",
                table: "Locations");

            migrationBuilder.DropColumn(
                name: "SmsUserName",
                table: "Locations");

            migrationBuilder.DropColumn(
                name: "ReportCategoryType",
                schema: "Dashboard",
                table: "DashboardReportCategory");

            migrationBuilder.RenameColumn(
                name: "PayRollNationalCode",
                schema: "HR",
                table: "HrRequest",
                newName: "PayrRollNationalCode");

            migrationBuilder.RenameColumn(
                name: "PayRollFullName",
                schema: "HR",
                table: "HrRequest",
                newName: "PayrRollFullName");
        }
    }
}
