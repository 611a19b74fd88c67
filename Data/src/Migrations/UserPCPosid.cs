/*
 * An Entity Framework Core migration that adds a nullable integer PCPosId column to the
 * UIS.AppUsers table and removes it again on rollback.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210830082338_UserPCPosid")]
    public partial class UserPCPosid : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Being nullable, the column can be added to a table with existing rows without a
            // default value; those rows get NULL.
            migrationBuilder.AddColumn<int>(
                name: "PCPosId",
                schema: "UIS",
                table: "AppUsers",
                type: "int",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any PCPosId values stored since Up ran.
            migrationBuilder.DropColumn(
                name: "PCPosId",
                schema: "UIS",
                table: "AppUsers");
        }
    }
}
