/*
 * Schema migration that extends the HIS schema for extra admission details. It adds a nullable
 * PercentJanbazi column to Patient and a required FurtherInfoID column to Admission. It then
 * creates an AdmissionFurtherInfo table with audit columns, linked to Admission by AdmissionId.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using System;

#nullable disable

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210417112922_admissionfurtherinfo")]
    public partial class admissionfurtherinfo : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable with no default, so existing patient rows get NULL.
            migrationBuilder.AddColumn<int>(
                name: "PercentJanbazi",
                schema: "HIS",
                table: "Patient",
                type: "int",
                nullable: true);

            // The column is non-nullable, so defaultValue 0 is what lets existing Admission rows
            // be altered; every pre-existing admission ends up with FurtherInfoID 0.
            migrationBuilder.AddColumn<int>(
                name: "FurtherInfoID",
                schema: "HIS",
                table: "Admission",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // Insert_DateTime defaults to GetDate() converted to a style-120 string and back,
            // which drops fractional seconds (10:15:30.457 is stored as 10:15:30). CDT is a
            // rowversion that SQL Server sets on every write.
            migrationBuilder.CreateTable(
                name: "AdmissionFurtherInfo",
                schema: "HIS",
                columns: table => new
                {
                    FurtherInfoId = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    AdmissionId = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    AdmissionDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    AdmissionTime = table.Column<DateTime>(type: "datetime2", nullable: false),
                    ArrivalFrom = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    TimeOfArrival = table.Column<DateTime>(type: "datetime2", nullable: false),
                    ModeOfAarival = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    SignConsciousness = table.Column<int>(type: "int", nullable: false),
                    DangerOfSign = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: true),
                    Insert_User = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                    Insert_DateTime = table.Column<DateTime>(type: "datetime2", nullable: false, defaultValueSql: "CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))"),
                    Update_User = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                    Update_DateTime = table.Column<DateTime>(type: "datetime2", nullable: true),
                    Delete_User = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                    Delete_DateTime = table.Column<DateTime>(type: "datetime2", nullable: true),
                    Deleted = table.Column<bool>(type: "bit", nullable: false),
                    CDT = table.Column<byte[]>(type: "rowversion", rowVersion: true, nullable: true)
                },
                constraints: table =>
                {
                    // FurtherInfoId is an identity column starting at 1 with step 1, so the
                    // database assigns the key.
                    table.PrimaryKey("PK_AdmissionFurtherInfo", x => x.FurtherInfoId);
                    // With Restrict, deleting an Admission row fails while any
                    // AdmissionFurtherInfo row still references its AdmissionID.
                    table.ForeignKey(
                        name: "FK_AdmissionFurtherInfo_Admission_AdmissionId",
                        column: x => x.AdmissionId,
                        principalSchema: "HIS",
                        principalTable: "Admission",
                        principalColumn: "AdmissionID",
                        onDelete: ReferentialAction.Restrict);
                });

            // A unique index permits at most one further-info row per admission. Because the index
            // has no filter, SQL Server also permits only one row with a NULL AdmissionId.
            migrationBuilder.CreateIndex(
                name: "IX_AdmissionFurtherInfo_AdmissionId",
                schema: "HIS",
                table: "AdmissionFurtherInfo",
                column: "AdmissionId",
                unique: true);
        }
    }
}
