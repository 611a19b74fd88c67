using Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace Data.Migrations
{
    public partial class chg_cpd1 : Migration
    {
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(name: "FK_ServiceEvent_AppUsers_InsertedBy", table: "ServiceEvent", schema: "HIS");
            migrationBuilder.DropForeignKey(name: "FK_ServiceEvent_AppUsers_UpdatedBy", table: "ServiceEvent", schema: "HIS");
            migrationBuilder.DropTable(name: "MaritalStatusData", schema: "HIS");
            migrationBuilder.DropIndex(name: "IX_ServiceEvent_InsertedBy", table: "ServiceEvent", schema: "HIS");
            migrationBuilder.DropIndex(name: "IX_ServiceEvent_UpdatedBy", table: "ServiceEvent", schema: "HIS");
        }
    }
}
