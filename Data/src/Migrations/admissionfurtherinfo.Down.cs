/*
 * Rolls back this migration in the HIS schema by dropping the AdmissionFurtherInfo table, then the
 * PercentJanbazi column from Patient and the FurtherInfoID column from Admission.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    public partial class admissionfurtherinfo : Migration
    {
        /// <summary>
        /// Runs when the database is moved back below this migration; any data in the dropped table
        /// and columns is lost.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "AdmissionFurtherInfo",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "PercentJanbazi",
                schema: "HIS",
                table: "Patient");

            migrationBuilder.DropColumn(
                name: "FurtherInfoID",
                schema: "HIS",
                table: "Admission");
        }
    }
}
