using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    public partial class longAdmission1 : Migration
    {
#if REPEATED_MEMBER
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "LocationsProviderUsers",
                columns: table => new
                {
                    LocationID = table.Column<int>(type: "int", nullable: false),
                    UserID = table.Column<string>(type: "nvarchar(450)", nullable: false)
                },
                constraints: table =>
                {
                    // Composite key: each location–user pair can be stored only once, so a
                    // duplicate insert fails.
                    table.PrimaryKey("PK_LocationsProviderUsers", x => new { x.LocationID, x.UserID });
                    // Restrict: a user account cannot be deleted while it still serves a location;
                    // its rows here must be removed first.
                    table.ForeignKey(
                        name: "FK_LocationsProviderUsers_AppUsers_UserID",
                        column: x => x.UserID,
                        principalTable: "AppUsers",
                        principalColumn: "Id",
                        principalSchema: "UIS",
                        onDelete: ReferentialAction.Restrict);
                    // A location with linked providers likewise cannot be deleted, unlike its
                    // patient-record links below.
                    table.ForeignKey(
                        name: "FK_LocationsProviderUsers_Locations_LocationID",
                        column: x => x.LocationID,
                        principalTable: "Locations",
                        principalColumn: "LocationID",
                        onDelete: ReferentialAction.Restrict);
                });
            migrationBuilder.CreateTable(
                name: "LocationsPatientRecords",
                columns: table => new
                {
                    LocationsLocationID = table.Column<int>(type: "int", nullable: false),
                    PatientRecordsPatientRecordID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // Composite key: a patient record is linked to a given location at most once.
                    table.PrimaryKey("PK_LocationsPatientRecords", x => new { x.LocationsLocationID, x.PatientRecordsPatientRecordID });
                    table.ForeignKey(
                        name: "FK_LocationsPatientRecords_Locations_LocationsLocationID",
                        column: x => x.LocationsLocationID,
                        principalTable: "Locations",
                        principalColumn: "LocationID",
                        onDelete: ReferentialAction.Cascade);
                    // Cascade on both sides: deleting a location or a patient record removes only
                    // the link rows, never the other side.
                    table.ForeignKey(
                        name: "FK_LocationsPatientRecords_PatientRecords_PatientRecordsPatientRecordID",
                        column: x => x.PatientRecordsPatientRecordID,
                        principalTable: "PatientRecords",
                        principalColumn: "PatientRecordID",
                        principalSchema: "HIS",
                        onDelete: ReferentialAction.Cascade);
                });
        }
#endif
    }
}
