using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    public partial class admiss_pulseRate : Migration
    {
#if REPEATED_MEMBER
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
#endif

#if REPEATED_MEMBER
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards every stored pulse rate value.
            migrationBuilder.DropColumn(
                name: "PulseRate",
                schema: "dataentry",
                table: "Admissions");
        }
#endif
    }
}
