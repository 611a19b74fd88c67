/*
 * Reverts a schema change by removing the OrganizationType and ServiceEventWebServiceLog tables
 * and the link from Locations to OrganizationType.
 */
using Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    public partial class ins_web_svc2 : Migration
    {
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign key goes first, since the OrganizationType table it references cannot be
            // dropped while the constraint exists.
            migrationBuilder.DropForeignKey(
                name: "FK_Locations_OrganizationType_OrganizationTypeId",
                table: "Locations");

            migrationBuilder.DropTable(
                name: "OrganizationType",
                schema: "TorredorEHR");

            migrationBuilder.DropTable(
                name: "ServiceEventWebServiceLog");

            // The index on OrganizationTypeId is removed before the column it covers.
            migrationBuilder.DropIndex(
                name: "IX_Locations_OrganizationTypeId",
                table: "Locations");

            migrationBuilder.DropColumn(
                name: "OrganizationTypeId",
                table: "Locations");
        }
    }
}
