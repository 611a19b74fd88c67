/*
 * Reverts the database schema when Entity Framework Core rolls back past this migration. The steps
 * remove the foreign keys, tables, indexes and columns for arrival modes, introducers, doctor
 * links, wards, bed changes and the coding tables. The steps then add back a session code column
 * and return two cash discount amounts to a narrower decimal type. They run in the order written,
 * and each later drop relies on earlier steps having removed what depends on it.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    public abstract partial class ward1 : Migration
    {
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The four Admission foreign keys go first, because ArrivalMode and IntroducerPatient
            // cannot be dropped while Admission rows still reference them.
            migrationBuilder.DropForeignKey(
                name: "FK_Admission_ArrivalMode_ArrivalModeId",
                schema: "HIS",
                table: "Admission");

            migrationBuilder.DropForeignKey(
                name: "FK_Admission_Doctors_AdmittingDoctorId",
                schema: "HIS",
                table: "Admission");

            migrationBuilder.DropForeignKey(
                name: "FK_Admission_Doctors_ReferringDoctorId",
                schema: "HIS",
                table: "Admission");

            migrationBuilder.DropForeignKey(
                name: "FK_Admission_IntroducerPatient_IntroducerPatientId",
                schema: "HIS",
                table: "Admission");

            // These three tables carry no schema argument, so they are dropped from the default
            // schema, unlike the HIS and TorredorEHR tables.
            migrationBuilder.DropTable(
                name: "ArrivalMode");

            migrationBuilder.DropTable(
                name: "IntroducerPatient");

            migrationBuilder.DropTable(
                name: "MaxaCodingDetail",
                schema: "TorredorEHR");

            migrationBuilder.DropTable(
                name: "PatientBedChanges",
                schema: "HIS");

            migrationBuilder.DropTable(
                name: "Wards");

            migrationBuilder.DropTable(
                name: "MaxaCoding",
                schema: "TorredorEHR");

            // The indexes on the four Admission columns are removed before the columns themselves,
            // since SQL Server refuses to drop a column that an index still covers.
            migrationBuilder.DropIndex(
                name: "IX_Admission_AdmittingDoctorId",
                schema: "HIS",
                table: "Admission");

            migrationBuilder.DropIndex(
                name: "IX_Admission_ArrivalModeId",
                schema: "HIS",
                table: "Admission");

            migrationBuilder.DropIndex(
                name: "IX_Admission_IntroducerPatientId",
                schema: "HIS",
                table: "Admission");

            migrationBuilder.DropIndex(
                name: "IX_Admission_ReferringDoctorId",
                schema: "HIS",
                table: "Admission");

            migrationBuilder.DropColumn(
                name: "WardType",
                table: "Locations");

            migrationBuilder.DropColumn(
                name: "AdmittingDoctorId",
                schema: "HIS",
                table: "Admission");

            migrationBuilder.DropColumn(
                name: "ArrivalModeId",
                schema: "HIS",
                table: "Admission");

            migrationBuilder.DropColumn(
                name: "IntroducerPatientId",
                schema: "HIS",
                table: "Admission");

            migrationBuilder.DropColumn(
                name: "ReferringDoctorId",
                schema: "HIS",
                table: "Admission");

            // The restored column is nullable, so every existing row gets NULL and no earlier
            // values come back.
            migrationBuilder.AddColumn<string>(
                name: "SessionCode",
                schema: "HIS",
                table: "WebServiceInsurance2Response",
                type: "nvarchar(max)",
                nullable: true);

            // Narrowing to decimal(9,2) allows at most 9,999,999.99. If any stored value is
            // larger, such as 12,345,678.90, the alter fails with an arithmetic overflow.
            migrationBuilder.AlterColumn<decimal>(
                name: "LastAmount",
                schema: "HIS",
                table: "CashDiscount",
                type: "decimal(9,2)",
                precision: 9,
                scale: 2,
                nullable: true,
                oldClrType: typeof(decimal),
                oldType: "decimal(18,2)",
                oldPrecision: 18,
                oldScale: 2,
                oldNullable: true);

            // This is the same narrowing as LastAmount, but this column stays NOT NULL.
            migrationBuilder.AlterColumn<decimal>(
                name: "Amount",
                schema: "HIS",
                table: "CashDiscount",
                type: "decimal(9,2)",
                precision: 9,
                scale: 2,
                nullable: false,
                oldClrType: typeof(decimal),
                oldType: "decimal(18,2)",
                oldPrecision: 18,
                oldScale: 2);
        }
    }
}
