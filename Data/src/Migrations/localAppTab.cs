/*
 * Entity Framework Core migration that adds a nullable boolean IsOpenInNewTab column to
 * HIS.LocalApplications on upgrade and drops it on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20220427044312_localAppTab")]
    public partial class localAppTab : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows need no default and read as null until set.
            migrationBuilder.AddColumn<bool>(
                name: "IsOpenInNewTab",
                table: "LocalApplications",
                type: "bit",
                schema: "HIS",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back deletes any values already stored in this column.
            migrationBuilder.DropColumn(
                name: "IsOpenInNewTab",
                table: "LocalApplications",
                schema: "HIS");
        }
    }
}
