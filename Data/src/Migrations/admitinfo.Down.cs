/*
 * Reverts the admitinfo migration by unlinking Admission from AdmissionInfo, dropping the
 * AdmissionInfo table, then removing the linking index and column.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    public partial class admitinfo : Migration
    {
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign key goes first, because AdmissionInfo cannot be dropped while Admission
            // still references it.
            migrationBuilder.DropForeignKey(
                name: "FK_Admission_AdmissionInfo_AdmissionInfoId",
                schema: "HIS",
                table: "Admission");

            migrationBuilder.DropTable(
                name: "AdmissionInfo",
                schema: "HIS");

            migrationBuilder.DropIndex(
                name: "IX_Admission_AdmissionInfoId",
                schema: "HIS",
                table: "Admission");

            // The column is dropped after its index, which depends on it.
            migrationBuilder.DropColumn(
                name: "AdmissionInfoId",
                schema: "HIS",
                table: "Admission");
        }
    }
}
