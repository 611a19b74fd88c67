/*
 * Rolls the database back by dropping the BankCash and BankBranch tables in the HIS schema and
 * five columns spread across three tables, which discards any data stored in them.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Data;

#nullable disable

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20221011094408_loc_sec1")]
    public abstract partial class loc_sec1 : Migration
    {
        /// <summary>
        /// EF Core runs Down when the database is reverted to a migration earlier than this one.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "BankCash",
                schema: "HIS");

            migrationBuilder.DropTable(
                name: "BankBranch",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "Image",
                schema: "HIS",
                table: "WebServiceInsurance2Response");

            // No schema is given here, so these Locations columns are dropped from the context's
            // default schema rather than from HIS.
            migrationBuilder.DropColumn(
                name: "MaxPrintCashierFish",
                table: "Locations");

            migrationBuilder.DropColumn(
                name: "ShowServiceListOnAdmit",
                table: "Locations");

            // Both insurer credit limits on Admission are removed, and their stored values are
            // lost with them.
            migrationBuilder.DropColumn(
                name: "MaxCreditInsurer1",
                schema: "HIS",
                table: "Admission");

            migrationBuilder.DropColumn(
                name: "MaxCreditInsurer2",
                schema: "HIS",
                table: "Admission");
        }
    }
}
