/*
 * Rolls back the image_person schema change: Down deletes the UserLogs table, then removes the
 * FingerPrint and Image columns from HIS.Patient, losing any data they stored.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Data.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PortalDbContext))]
    [Migration("20220721134721_image_person")]
    public abstract partial class image_person : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        /// <inheritdoc />
        protected override void Down(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "UserLogs");

            // The schema is named explicitly on each drop; left out, EF Core would target the
            // model's default schema instead of HIS.
            migrationBuilder.DropColumn(
                name: "FingerPrint",
                schema: "HIS",
                table: "Patient");

            migrationBuilder.DropColumn(
                name: "Image",
                schema: "HIS",
                table: "Patient");
        }
    }
}
