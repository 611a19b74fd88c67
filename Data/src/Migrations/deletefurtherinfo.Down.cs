/*
 * Reverses this migration by putting back the nullable FurtherInfoID column on HIS.Admission and
 * recreating the HIS.AdmissionFurtherInfo table with its primary key, its foreign key to Admission
 * and a unique index on AdmissionId. The table is recreated empty, and nothing here copies any
 * rows back into it. The table references Admission, so it can only be created while HIS.Admission
 * exists.
 */
#nullable disable

namespace Data.Migrations
{
    using System;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;

    public partial class deletefurtherinfo : Migration
    {
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so existing admission rows get null. No foreign key or index
            // is added on it here; it stays a plain int.
            migrationBuilder.AddColumn<int>(
                name: "FurtherInfoID",
                schema: "HIS",
                table: "Admission",
                type: "int",
                nullable: true);

            // FurtherInfoId is an identity starting at 1 and stepping by 1. RowVersion is a SQL
            // Server rowversion column that the server updates on every write. Extra6 defaults to
            // the current time passed through style 120 and back, which drops fractional seconds.
            // The other non-null datetime columns have no default, so inserts must supply them.
            migrationBuilder.CreateTable(
                name: "AdmissionFurtherInfo",
                schema: "HIS",
                columns: table => new
                {
                    FurtherInfoId = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    AdmissionId = table.Column<int>(type: "int", nullable: false),
                    CWithinMin = table.Column<DateTime>(type: "datetime2", nullable: false),
                    CrTime = table.Column<DateTime>(type: "datetime2", nullable: false),
                    Extra1 = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                    Extra2 = table.Column<DateTime>(type: "datetime2", nullable: true),
                    Extra3 = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: true),
                    Extra4 = table.Column<DateTime>(type: "datetime2", nullable: false),
                    Extra5 = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                    Extra6 = table.Column<DateTime>(type: "datetime2", nullable: false, defaultValueSql: "CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))"),
                    IsInFiltration = table.Column<bool>(type: "bit", nullable: false),
                    MUpdTime = table.Column<DateTime>(type: "datetime2", nullable: false),
                    Notes = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PatientId = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    MessageTime = table.Column<DateTime>(type: "datetime2", nullable: false),
                    ResponsibleAreaCode = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    RowVersion = table.Column<byte[]>(type: "rowversion", rowVersion: true, nullable: true),
                    SourceInfo = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OutFlag = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsInPortalHospitalf = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Notes1 = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                    CompleteTime = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    // The key is the identity column alone, so AdmissionId carries no key role of
                    // its own.
                    table.PrimaryKey("PK_AdmissionFurtherInfo", x => x.FurtherInfoId);
                    // With Restrict, deleting an Admission that still has a further-info row fails
                    // instead of cascading.
                    table.ForeignKey(
                        name: "FK_AdmissionFurtherInfo_Admission_AdmissionId",
                        column: x => x.AdmissionId,
                        principalSchema: "HIS",
                        principalTable: "Admission",
                        principalColumn: "AdmissionID",
                        onDelete: ReferentialAction.Restrict);
                });

            // Because the index is unique, each admission can have at most one further-info row.
            migrationBuilder.CreateIndex(
                name: "IX_AdmissionFurtherInfo_AdmissionId",
                schema: "HIS",
                table: "AdmissionFurtherInfo",
                column: "AdmissionId",
                unique: true);
        }
    }
}
