/*
 * Schema migration that replaces two location-to-user and location-to-patient-record join tables
 * with one provider join table in the UIS schema. It also links patient records directly to a
 * location through a foreign key. Up drops the old join tables, builds the new table with its keys
 * and index, then indexes and constrains PatientRecords.LocationID. Down reverses those steps in
 * the opposite order, and also drops a testid column and narrows AdmissionID back to int.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210425074540_longAdmission1")]
    public partial class longAdmission1 : Migration
    {
        /// <summary>
        /// Runs when the database moves forward to this migration. Entity Framework orders
        /// migrations by the timestamped id in the Migration attribute and records that id once the
        /// migration is applied.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The old join tables go first, so no rows remain tied to the link structures being
            // replaced.
            migrationBuilder.DropTable(
                name: "LocationsPatientRecords");

            migrationBuilder.DropTable(
                name: "ProviderLocationsUsers",
                schema: "UIS");

            // The link table pairs a location with a user. Both key columns are required, so every
            // row needs a real location and a real user.
            migrationBuilder.CreateTable(
                name: "LocationsProviderUsers",
                schema: "UIS",
                columns: table => new
                {
                    LocationsProvidersLocationID = table.Column<int>(type: "int", nullable: false),
                    UsersUserID = table.Column<string>(type: "nvarchar(450)", nullable: false)
                },
                constraints: table =>
                {
                    // Composite key: one location–user pair can be stored once. Adding the same
                    // pair twice fails with a key violation.
                    table.PrimaryKey("PK_LocationsProviderUsers", x => new { x.LocationsProvidersLocationID, x.UsersUserID });
                    // Cascade delete: removing a location also removes its link rows, and the same
                    // holds for users in the next key.
                    table.ForeignKey(
                        name: "FK_LocationsProviderUsers_Locations_LocationsProvidersLocationID",
                        column: x => x.LocationsProvidersLocationID,
                        principalSchema: "HIS",
                        principalTable: "Locations",
                        principalColumn: "LocationID",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_LocationsProviderUsers_AspNetUsers_UsersUserID",
                        column: x => x.UsersUserID,
                        principalSchema: "UIS",
                        principalTable: "AspNetUsers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // This index must exist before the foreign key that uses the same LocationID column is
            // added below.
            migrationBuilder.CreateIndex(
                name: "IX_PatientRecords_LocationID",
                schema: "HIS",
                table: "PatientRecords",
                column: "LocationID");

            // The primary key leads with the location column, so lookups by user need this
            // separate index on UsersUserID.
            migrationBuilder.CreateIndex(
                name: "IX_LocationsProviderUsers_UserID",
                schema: "UIS",
                table: "LocationsProviderUsers",
                column: "UsersUserID");

            // Restrict means a location still referenced by a patient record cannot be deleted.
            // Its records are not removed with it.
            migrationBuilder.AddForeignKey(
                name: "FK_PatientRecords_Locations_LocationID",
                schema: "HIS",
                table: "PatientRecords",
                column: "LocationID",
                principalTable: "Locations",
                principalColumn: "LocationID",
                onDelete: ReferentialAction.Restrict);
        }

        /// <summary>
        /// Runs on rollback and undoes the forward steps from last to first.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign key is dropped before its index and table changes, because it was the
            // last thing added going forward.
            migrationBuilder.DropForeignKey(
                name: "FK_PatientRecords_Locations_LocationID",
                schema: "HIS",
                table: "PatientRecords");

            migrationBuilder.DropTable(
                name: "LocationsProviderUsers",
                schema: "UIS");

            migrationBuilder.DropIndex(
                name: "IX_PatientRecords_LocationID",
                schema: "HIS",
                table: "PatientRecords");

            // Removing this column discards any data stored in it.
            migrationBuilder.DropColumn(
                name: "testid",
                schema: "HIS",
                table: "Patient");

            // Turns AdmissionID from bigint back into int and keeps identity seed 1 with step 1.
            // The conversion fails if any stored id is above 2,147,483,647.
            migrationBuilder.AlterColumn<int>(
                name: "AdmissionID",
                schema: "HIS",
                table: "Admission",
                type: "int",
                nullable: false,
                oldClrType: typeof(long),
                oldType: "bigint")
                .Annotation("SqlServer:Identity", "1, 1")
                .OldAnnotation("SqlServer:Identity", "1, 1");

            // Rebuilds the old patient-record join table with no schema argument, so it goes into
            // the default schema rather than HIS.
            migrationBuilder.CreateTable(
                name: "LocationsPatientRecords",
                columns: table => new
                {
                    LocationsLocationID = table.Column<int>(type: "int", nullable: false),
                    PatientRecordsPatientRecordID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.ForeignKey(
                        name: "FK_LocationsPatientRecords_Locations_LocationsLocationID",
                        column: x => x.LocationsLocationID,
                        principalSchema: "HIS",
                        principalTable: "Locations",
                        principalColumn: "LocationID",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_LocationsPatientRecords_PatientRecords_PatientRecordsPatientRecordID",
                        column: x => x.PatientRecordsPatientRecordID,
                        principalSchema: "HIS",
                        principalTable: "PatientRecords",
                        principalColumn: "PatientRecordID",
                        onDelete: ReferentialAction.Cascade);
                });

            // Rebuilds the old provider link table with the same column shapes as the new one,
            // except for the location column name.
            migrationBuilder.CreateTable(
                name: "ProviderLocationsUsers",
                schema: "UIS",
                columns: table => new
                {
                    LocationsLocationID = table.Column<int>(type: "int", nullable: false),
                    UsersUserID = table.Column<string>(type: "nvarchar(450)", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ProviderLocationsUsers", x => new { x.LocationsLocationID, x.UsersUserID });
                    table.ForeignKey(
                        name: "FK_ProviderLocationsUsers_AspNetUsers_UsersUserID",
                        column: x => x.UsersUserID,
                        principalSchema: "UIS",
                        principalTable: "AspNetUsers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_ProviderLocationsUsers_Locations_LocationsLocationID",
                        column: x => x.LocationsLocationID,
                        principalSchema: "HIS",
                        principalTable: "Locations",
                        principalColumn: "LocationID",
                        onDelete: ReferentialAction.Cascade);
                });

            // Restores the index on the record column for lookups by patient record.
            migrationBuilder.CreateIndex(
                name: "IX_LocationsPatientRecords_PatientRecordsPatientRecordID",
                table: "LocationsPatientRecords",
                column: "PatientRecordsPatientRecordID");

            // Restores the user-side index. This is needed because the composite key below it
            // leads with the location column.
            migrationBuilder.CreateIndex(
                name: "IX_ProviderLocationsUsers_UserID",
                schema: "UIS",
                table: "ProviderLocationsUsers",
                column: "UsersUserID");
        }
    }
}
