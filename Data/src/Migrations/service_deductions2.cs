/*
 * Reshapes the HIS.ServiceEvent table with EF Core. Up renames DeductionsAmount to
 * DeductionsAmount2 and adds a nullable decimal DeductionsAmount1. Down undoes these steps in
 * reverse order.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PortalDbContext))]
    [Migration("20211228045545_service_deductions2")]
    public partial class service_deductions2 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // A rename keeps the stored values, so existing deductions now sit in
            // DeductionsAmount2.
            migrationBuilder.RenameColumn(
                name: "DeductionsAmount",
                newName: "DeductionsAmount2",
                schema: "HIS",
                table: "ServiceEvent");

            // Being nullable, the new column needs no value for existing rows. decimal(18,2)
            // allows up to 16 digits before the point and 2 after, such as 1234.56.
            migrationBuilder.AddColumn<decimal>(
                name: "DeductionsAmount1",
                schema: "HIS",
                table: "ServiceEvent",
                type: "decimal(18,2)",
                precision: 18,
                scale: 2,
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Any data held in DeductionsAmount1 is lost when it is dropped.
            migrationBuilder.DropColumn(
                name: "DeductionsAmount1",
                schema: "HIS",
                table: "ServiceEvent");

            // Renaming back restores the original values under the old name.
            migrationBuilder.RenameColumn(
                name: "DeductionsAmount2",
                newName: "DeductionsAmount",
                schema: "HIS",
                table: "ServiceEvent");
        }
    }
}
