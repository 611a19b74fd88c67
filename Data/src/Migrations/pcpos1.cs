/*
 * Reverts a schema change in the HIS schema by dropping two payment tables and three columns of
 * the Cash table.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    public partial class pcpos1 : Migration
    {
        /// <summary>
        /// Entity Framework Core runs this when the migration is rolled back.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping a table discards its rows, so every stored record in both tables is lost.
            migrationBuilder.DropTable(
                name: "CashPaymentDetails",
                schema: "HIS");

            migrationBuilder.DropTable(
                name: "CashPaymentDevice",
                schema: "HIS");

            // Existing Cash rows also lose their RefrenceData, ResNum and TerminalID values.
            migrationBuilder.DropColumn(
                name: "RefrenceData",
                schema: "HIS",
                table: "Cash");

            migrationBuilder.DropColumn(
                name: "ResNum",
                schema: "HIS",
                table: "Cash");

            migrationBuilder.DropColumn(
                name: "TerminalID",
                schema: "HIS",
                table: "Cash");
        }
    }
}
