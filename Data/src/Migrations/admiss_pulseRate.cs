/*
 * Entity Framework Core migration that adds four nullable nvarchar(10) text columns to
 * HIS.Admission when applied and removes the same four when reverted. The Migration attribute's
 * identifier orders it among the context's other migrations.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Internal;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PortalDbContext))]
    [Migration("20240508144152_admiss_pulseRate")]
    public partial class admiss_pulseRate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable with no default, so existing Admission rows get NULL here and need no
            // backfill.
            migrationBuilder.AddColumn<string>(
                name: "BS",
                schema: "HIS",
                table: "Admission",
                type: "nvarchar(10)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Dis",
                schema: "HIS",
                table: "Admission",
                type: "nvarchar(10)",
                nullable: true);

            // Held as text capped at 10 characters rather than a number, so the database does not
            // check it as numeric.
            migrationBuilder.AddColumn<string>(
                name: "PulseRate",
                schema: "HIS",
                table: "Admission",
                type: "nvarchar(10)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Sys",
                schema: "HIS",
                table: "Admission",
                type: "nvarchar(10)",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping discards any values stored in the column, so reverting past this migration
            // loses that data.
            migrationBuilder.DropColumn(
                name: "BS",
                schema: "HIS",
                table: "Admission");

            migrationBuilder.DropColumn(
                name: "Dis",
                schema: "HIS",
                table: "Admission");

            migrationBuilder.DropColumn(
                name: "PulseRate",
                schema: "HIS",
                table: "Admission");

            // Down removes exactly the columns Up added, leaving the table as it was before.
            migrationBuilder.DropColumn(
                name: "Sys",
                schema: "HIS",
                table: "Admission");
        }
    }
}
