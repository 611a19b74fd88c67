/*
 * Schema migration for PortalDbContext: Up adds a nullable bit column MultiValue to
 * HIS.InsurersLocations, and Down drops it.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210907142014_insmulti-value")]
    public partial class insmultivalue : Migration
    {

        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable with no default, so existing rows get NULL.
            migrationBuilder.AddColumn<bool>(
                name: "MultiValue",
                schema: "HIS",
                table: "InsurersLocations",
                type: "bit",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverses Up; any values stored in the column are lost.
            migrationBuilder.DropColumn(
                name: "MultiValue",
                schema: "HIS",
                table: "InsurersLocations");
        }
    }
}
