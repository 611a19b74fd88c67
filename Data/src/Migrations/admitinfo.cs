/*
 * Links hospital admissions to a new admission-details table in the HIS schema as an Entity
 * Framework Core migration. Up adds a nullable reference column to Admission, creates the
 * AdmissionInfo table, indexes the new column and then ties it to AdmissionInfo with a foreign
 * key. The steps run in this order because the foreign key needs both the column and the
 * referenced table to exist first.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Data;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210422063537_admitinfo")]
    public partial class admitinfo : Migration
    {
        /// <summary>
        /// Applies the schema change when the migration runs forward.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing Admission rows keep a null here and need no matching
            // AdmissionInfo row.
            migrationBuilder.AddColumn<int>(
                name: "AdmissionInfoId",
                schema: "HIS",
                table: "Admission",
                type: "int",
                nullable: true);

            // The key column is an identity with seed 1 and step 1, so SQL Server numbers rows 1,
            // 2, 3 and so on. The rowversion column is set by SQL Server on each insert and
            // update, and EF uses it as a concurrency token. Style 120 turns the current time into
            // text with whole seconds only, so the deleted-date default drops fractions:
            // 10:15:42.873 is stored as 10:15:42.
            migrationBuilder.CreateTable(
                name: "AdmissionInfo",
                schema: "HIS",
                columns: table => new
                {
                    AdmissionInfoId = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    AdmissionInfoName = table.Column<string>(type: "nvarchar(150)", maxLength: 150, nullable: true),
                    AdmissionInfoArrivingDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    AdmissionInfoLeavingDateInt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    AdmissionInfoLeavingDateOut = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    AdmissionInfoProgressNote = table.Column<DateTime>(type: "datetime2", nullable: false),
                    AdmissionInfoNursingNote = table.Column<DateTime>(type: "datetime2", nullable: false),
                    AdmissionInfoTreatmentNote = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    AdmissionInfoCreatedDate = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    AdmissionInfoCreatedByUserId = table.Column<string>(type: "nvarchar(30)", maxLength: 30, nullable: true),
                    AdmissionInfoUpdatedDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    AdmissionInfoUpdatedByUserId = table.Column<DateTime>(type: "datetime2", nullable: false),
                    AdmissionInfoReason = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: true),
                    AdmissionInfoCreatedByUserIdNavigationId = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                    AdmissionInfoDeletedDate = table.Column<DateTime>(type: "datetime2", nullable: false, defaultValueSql: "CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))"),
                    AdmissionInfoUpdatedByUserIdNavigationId = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                    AdmissionInfoDeletedByUserId = table.Column<DateTime>(type: "datetime2", nullable: true),
                    AdmissionInfoDeletedByUserIdNavigationId = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                    AdmissionInfoModifiedDate = table.Column<DateTime>(type: "datetime2", nullable: true),
                    AdmissionInfoIsActive = table.Column<bool>(type: "bit", nullable: false),
                    AdmissionInfoRowVersion = table.Column<byte[]>(type: "rowversion", rowVersion: true, nullable: true)
                },
                constraints: table =>
                {
                    // Gives the identity column its named primary key so Admission rows can
                    // reference it.
                    table.PrimaryKey("PK_AdmissionInfo", x => x.AdmissionInfoId);
                });

            // SQL Server does not index foreign key columns by itself, so this index supports
            // joins and lookups from Admission to AdmissionInfo.
            migrationBuilder.CreateIndex(
                name: "IX_Admission_AdmissionInfoId",
                schema: "HIS",
                table: "Admission",
                column: "AdmissionInfoId");

            // With Restrict, deleting an AdmissionInfo row that an Admission row still references
            // fails. Rows whose column is null are not checked against this key.
            migrationBuilder.AddForeignKey(
                name: "FK_Admission_AdmissionInfo_AdmissionInfoId",
                schema: "HIS",
                table: "Admission",
                column: "AdmissionInfoId",
                principalSchema: "HIS",
                principalTable: "AdmissionInfo",
                principalColumn: "AdmissionInfoId",
                onDelete: ReferentialAction.Restrict);
        }
    }
}
