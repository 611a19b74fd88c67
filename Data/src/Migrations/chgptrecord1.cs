/*
 * Schema migration that swaps the direct foreign key from PatientRecords.PatientID to Locations
 * for a separate LocationsPatientRecords link table holding record and location IDs; Down reverses
 * it by dropping the table and restoring the key.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(PortalDbContext))]
    [Migration("20210419222135_chgptrecord1")]
    public partial class chgptrecord1 : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Drops the key in schema HIS, so PatientID values no longer have to match a
            // Locations.LocationID.
            migrationBuilder.DropForeignKey(
                name: "FK_PatientRecords_Locations_PatientID",
                table: "PatientRecords",
                schema: "HIS");

            migrationBuilder.CreateTable(
                name: "LocationsPatientRecords",
                columns: table => new
                {
                    PatientRecordsPatientRecordID = table.Column<int>(type: "int", nullable: false),
                    LocationsHPCODE = table.Column<int>(type: "int", nullable: false)
                });

            // Only the record column is indexed, which speeds finding a record's rows;
            // LocationsHPCODE gets no index.
            migrationBuilder.CreateIndex(
                name: "IX_LocationsPatientRecords_PatientRecordsPatientRecordID",
                table: "LocationsPatientRecords",
                column: "PatientRecordsPatientRecordID");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the link table discards any pairs stored in it.
            migrationBuilder.DropTable(
                name: "LocationsPatientRecords");

            // Restores the key with Restrict, so deleting a Location still referenced by a
            // PatientRecord fails.
            migrationBuilder.AddForeignKey(
                name: "FK_PatientRecords_Locations_PatientID",
                table: "PatientRecords",
                column: "PatientID",
                principalTable: "Locations",
                schema: "HIS",
                principalColumn: "LocationID",
                onDelete: ReferentialAction.Restrict);
        }
    }
}
