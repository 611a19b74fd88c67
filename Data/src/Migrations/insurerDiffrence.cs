/*
 * Entity Framework Core migration that adds a nullable bit column HasDiffrence to
 * HIS.InsurersLocations, and drops it again on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    public partial class insurerDiffrence : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Being nullable, existing rows get NULL, so no default value is needed.
            migrationBuilder.AddColumn<bool>(
                name: "HasDiffrence",
                table: "InsurersLocations",
                type: "bit",
                schema: "HIS",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards every stored HasDiffrence value.
            migrationBuilder.DropColumn(
                name: "HasDiffrence",
                table: "InsurersLocations",
                schema: "HIS");
        }
    }
}
