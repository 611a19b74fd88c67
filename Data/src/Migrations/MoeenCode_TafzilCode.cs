/*
 * Schema migration that adds two nullable integer columns to HIS.MasterServiceInsuranceContract
 * and links UIS.AppUsers to HIS.ServicesEventRole through a new nullable, indexed foreign key
 * column. Up adds the column before the index and key that depend on it, and Down removes them in
 * reverse order.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;

#nullable disable

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20220502124527_MoeenCode_TafzilCode")]
    public partial class MoeenCode_TafzilCode : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing contract rows receive NULL and no default value is needed.
            migrationBuilder.AddColumn<int>(
                name: "MoeenCode",
                schema: "HIS",
                table: "MasterServiceInsuranceContract",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "TafzilCode",
                schema: "HIS",
                table: "MasterServiceInsuranceContract",
                type: "int",
                nullable: true);

            // Nullable, so existing and new users may have no role linked.
            migrationBuilder.AddColumn<int>(
                name: "ServicesEventRoleId",
                schema: "UIS",
                table: "AppUsers",
                type: "int",
                nullable: true);

            // Indexes the new column to speed lookups by role and the checks made for the foreign
            // key.
            migrationBuilder.CreateIndex(
                name: "IX_AppUsers_ServicesEventRoleId",
                schema: "UIS",
                table: "AppUsers",
                column: "ServicesEventRoleId");

            // Restrict makes deleting a ServicesEventRole row fail while any AppUser still
            // references it; a NULL ServicesEventRoleId references nothing.
            migrationBuilder.AddForeignKey(
                name: "FK_AppUsers_ServicesEventRole_ServicesEventRoleId",
                schema: "UIS",
                table: "AppUsers",
                column: "ServicesEventRoleId",
                principalSchema: "HIS",
                principalTable: "ServicesEventRole",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The constraint and index go before the column, since the column cannot be dropped
            // while they still depend on it.
            migrationBuilder.DropForeignKey(
                name: "FK_AppUsers_ServicesEventRole_ServicesEventRoleId",
                schema: "UIS",
                table: "AppUsers");

            migrationBuilder.DropIndex(
                name: "IX_AppUsers_ServicesEventRoleId",
                schema: "UIS",
                table: "AppUsers");

            migrationBuilder.DropColumn(
                name: "MoeenCode",
                schema: "HIS",
                table: "MasterServiceInsuranceContract");

            migrationBuilder.DropColumn(
                name: "TafzilCode",
                schema: "HIS",
                table: "MasterServiceInsuranceContract");

            migrationBuilder.DropColumn(
                name: "ServicesEventRoleId",
                schema: "UIS",
                table: "AppUsers");
        }
    }
}
