/*
 * Rolls back a schema migration: Down drops five tables and three ServiceEvent columns from the
 * HIS schema, then renames a Locations column.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    public abstract partial class cr_turnrating : Migration
    {
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // ProsthesisLotsEvent is dropped ahead of ProsthesisLots; if one of these tables holds
            // a foreign key to another, the referencing table has to go first or the drop fails.
            migrationBuilder.DropTable(
                name: "ProsthesisLotsEvent",
                schema: "HIS");

            migrationBuilder.DropTable(
                name: "ProsthesisLots",
                schema: "HIS");

            migrationBuilder.DropTable(
                name: "ReceptionTrunRating",
                schema: "HIS");

            migrationBuilder.DropTable(
                name: "CancellationTurnRateReason",
                schema: "HIS");

            migrationBuilder.DropTable(
                name: "SicknessType",
                schema: "HIS");

            // Dropping these columns discards any insurer values stored in them, so rolling back
            // loses that data.
            migrationBuilder.DropColumn(
                name: "Insurer1Percent",
                schema: "HIS",
                table: "ServiceEvent");

            migrationBuilder.DropColumn(
                name: "Insurer1TotalAmount",
                schema: "HIS",
                table: "ServiceEvent");

            migrationBuilder.DropColumn(
                name: "Insurer2TotalAmount",
                schema: "HIS",
                table: "ServiceEvent");

            // A rename keeps the column's data and changes only its name back to DisableDoctor.
            migrationBuilder.RenameColumn(
                name: "IsDisableDoctor",
                table: "Locations",
                newName: "DisableDoctor");
        }
    }
}
