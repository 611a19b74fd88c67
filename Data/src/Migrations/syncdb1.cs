/*
 * Rolls the database back by dropping three tables from the Sync schema and three columns from
 * HIS.Admission.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Data;

namespace Data.Migrations
{
    public partial class syncdb1 : Migration
    {
        /// <summary>
        /// Entity Framework Core runs Down when the database is moved back to a migration before
        /// this one.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // These "View" names are removed with DropTable, so they are handled as tables here.
            migrationBuilder.DropTable(
                name: "SyncDoctorsView",
                schema: "Sync");

            migrationBuilder.DropTable(
                name: "SyncMasterServiceView",
                schema: "Sync");

            migrationBuilder.DropTable(
                name: "SyncUsersView",
                schema: "Sync");

            // Dropping these Admission columns discards whatever values they hold.
            migrationBuilder.DropColumn(
                name: "IsSendData",
                schema: "HIS",
                table: "Admission");

            migrationBuilder.DropColumn(
                name: "ReceivedDateSync",
                schema: "HIS",
                table: "Admission");

            migrationBuilder.DropColumn(
                name: "SendDateSync",
                schema: "HIS",
                table: "Admission");
        }
    }
}
