using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210602154810_chg_ins_detail_fixedCost")]
    public partial class chg_ins_detail_fixedCost : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropPrimaryKey(
                name: "PK_MasterServiceInsuranceContract",
                table: "MasterServiceInsuranceContract",
                schema: "HIS");

            migrationBuilder.AddColumn<int>(
                name: "InsurerlocationId",
                table: "MasterServiceInsuranceContract",
                type: "int",
                schema: "HIS",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<decimal>(
                name: "FixedCostValue",
                table: "InsurerHistoryDetail",
                type: "decimal(28,2)",
                schema: "HIS",
                precision: 28,
                scale: 2,
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<bool>(
                name: "IsFixedCost",
                table: "InsurerHistoryDetail",
                type: "bit",
                schema: "HIS",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddPrimaryKey(
                name: "PK_MasterServiceInsuranceContract",
                table: "MasterServiceInsuranceContract",
                columns: new[] { "InsurerHistoryId", "MasterServiceId", "InsurerlocationId" },
                schema: "HIS");

            migrationBuilder.CreateIndex(
                name: "IX_MasterServiceInsuranceContract_InsurerlocationId",
                table: "MasterServiceInsuranceContract",
                column: "InsurerlocationId",
                schema: "HIS");

            migrationBuilder.AddForeignKey(
                name: "FK_MasterServiceInsuranceContract_InsurersLocations_InsurerlocationId",
                table: "MasterServiceInsuranceContract",
                column: "InsurerlocationId",
                principalSchema: "HIS",
                principalTable: "InsurersLocations",
                principalColumn: "InsurersLocationsID",
                onDelete: ReferentialAction.Restrict,
                schema: "HIS");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_MasterServiceInsuranceContract_InsurersLocations_InsurerlocationId",
                table: "MasterServiceInsuranceContract",
                schema: "HIS");

            migrationBuilder.DropPrimaryKey(
                name: "PK_MasterServiceInsuranceContract",
                table: "MasterServiceInsuranceContract",
                schema: "HIS");

            migrationBuilder.DropIndex(
                name: "IX_MasterServiceInsuranceContract_InsurerlocationId",
                table: "MasterServiceInsuranceContract",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "InsurerlocationId",
                table: "MasterServiceInsuranceContract",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "FixedCostValue",
                table: "InsurerHistoryDetail",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "IsFixedCost",
                table: "InsurerHistoryDetail",
                schema: "HIS");

            migrationBuilder.AddPrimaryKey(
                name: "PK_MasterServiceInsuranceContract",
                table: "MasterServiceInsuranceContract",
                columns: new[] { "InsurerHistoryId", "MasterServiceId" },
                schema: "HIS");
        }
    }
}
