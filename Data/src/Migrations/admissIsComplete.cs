/*
 * EF Core migration that adds a nullable IsComplete bit column to the HIS.Admission table in Up
 * and drops it again in Down.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20220118090359_admissIsComplete")]
    public partial class admissIsComplete : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing admission rows get NULL and need no default value.
            migrationBuilder.AddColumn<bool>(
                name: "IsComplete",
                schema: "HIS",
                table: "Admission",
                type: "bit",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every stored IsComplete value.
            migrationBuilder.DropColumn(
                name: "IsComplete",
                schema: "HIS",
                table: "Admission");
        }
    }
}
