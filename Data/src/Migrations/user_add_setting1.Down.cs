/*
 * Reverses this migration in the UIS schema by dropping the AdditionalUserSetting table and adding
 * seven nullable columns to AppUsers. Entity Framework runs Down when the database is migrated
 * back past this migration.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    public partial class user_add_setting1 : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table discards all of its rows, and nothing here copies them into the
            // AppUsers columns added below, so those columns start out null for existing users.
            migrationBuilder.DropTable(
                name: "AdditionalUserSetting",
                schema: "UIS");

            // Each column is nullable, so adding it to a table that already has rows needs no
            // default value.
            migrationBuilder.AddColumn<string>(
                name: "IhioPassword",
                schema: "UIS",
                table: "AppUsers",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "IhioUserName",
                schema: "UIS",
                table: "AppUsers",
                type: "nvarchar(max)",
                nullable: true);

            // The percentage columns map C# double to SQL Server float, while the code columns use
            // int.
            migrationBuilder.AddColumn<double>(
                name: "InsurerPercentage",
                schema: "UIS",
                table: "AppUsers",
                type: "float",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "MoeenCode",
                schema: "UIS",
                table: "AppUsers",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<double>(
                name: "SharePercentage",
                schema: "UIS",
                table: "AppUsers",
                type: "float",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "TafzilCode",
                schema: "UIS",
                table: "AppUsers",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<double>(
                name: "TaxPercentage",
                schema: "UIS",
                table: "AppUsers",
                type: "float",
                nullable: true);
        }
    }
}
