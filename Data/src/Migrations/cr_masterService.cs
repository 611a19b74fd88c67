/*
 * Rolls back the cr_masterService schema change in the HIS and Assets schemas. It removes the
 * cancel-reason link from Admission, drops the master-service and RVU tables, and makes two
 * existing columns nullable. Steps run in the order listed, so constraints and indexes are dropped
 * before the objects they depend on.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210515081408_cr_masterService")]
    public abstract partial class cr_masterService : Migration
    {
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign key goes first because SQL Server refuses to drop AdmissionCancelReason
            // while Admission still references it.
            migrationBuilder.DropForeignKey(
                name: "FK_Admission_AdmissionCancelReason_CancelReasonID",
                schema: "HIS",
                table: "Admission");

            migrationBuilder.DropTable(
                name: "AdmissionCancelReason",
                schema: "HIS");

            migrationBuilder.DropTable(
                name: "MasterService",
                schema: "HIS");

            migrationBuilder.DropTable(
                name: "RVUServices",
                schema: "HIS");

            migrationBuilder.DropTable(
                name: "MasterServiceGroupCategory",
                schema: "HIS");

            migrationBuilder.DropTable(
                name: "MasterServiceSubCategory",
                schema: "HIS");

            migrationBuilder.DropTable(
                name: "RVUVersions",
                schema: "HIS");

            // The index on CancelReasonID is dropped before the column, because SQL Server will
            // not drop a column that an index still covers.
            migrationBuilder.DropIndex(
                name: "IX_Admission_CancelReasonID",
                schema: "HIS",
                table: "Admission");

            migrationBuilder.DropColumn(
                name: "CancelReasonID",
                schema: "HIS",
                table: "Admission");

            // Only nullability changes here. The old definition omits oldNullable, so the column
            // was NOT NULL, and allowing nulls cannot fail on existing rows.
            migrationBuilder.AlterColumn<string>(
                name: "JanbazOfficeName",
                schema: "HIS",
                table: "JanbazOffice",
                type: "nvarchar(300)",
                maxLength: 300,
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(300)",
                oldMaxLength: 300);

            // The same nullability-only change applies to LocationID in the Assets schema, and the
            // column type stays int.
            migrationBuilder.AlterColumn<int>(
                name: "LocationID",
                schema: "Assets",
                table: "AssetsDocuments",
                type: "int",
                nullable: true,
                oldClrType: typeof(int),
                oldType: "int");

        }
    }
}
