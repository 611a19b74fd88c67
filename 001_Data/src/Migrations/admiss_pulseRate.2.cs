using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PortalDbContext))]
    [Migration("20240508144152_admiss_pulseRate")]
    public partial class admiss_pulseRate : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable so existing admission rows get NULL without needing a default; unicode
            // false stores non-Unicode varchar text, capped at 250 characters.
            migrationBuilder.AddColumn<string>(
                name: "PulseRate",
                schema: "dataentry",
                table: "Admissions",
                type: "varchar(250)",
                unicode: false,
                maxLength: 250,
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards every stored pulse rate value.
            migrationBuilder.DropColumn(
                name: "PulseRate",
                schema: "dataentry",
                table: "Admissions");
        }
    }
}
