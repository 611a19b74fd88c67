/*
 * Extends the HIS schema through EF Core: Up adds four nullable int columns to the Patient table
 * and three length-limited nullable text columns to the Admission table, and Down drops the same
 * seven columns so the schema returns to its earlier shape. The DbContext and Migration attributes
 * bind the class to PortalDbContext and give it the identifier EF Core uses to order migrations
 * and record which ones have been applied.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20220530061748_aldavo_field1")]
    public partial class aldavo_field1 : Migration
    {
        /// <summary>
        /// Every added column is nullable, so existing rows receive NULL and no default value is
        /// needed for the change to succeed on a table that already holds data.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Stored as a plain int, with no range, foreign key or lookup constraint placed on
            // these four values.
            migrationBuilder.AddColumn<int>(
                name: "AlzheimerType",
                table: "Patient",
                schema: "HIS",
                type: "int",
                nullable: true);
            migrationBuilder.AddColumn<int>(
                name: "Cult",
                table: "Patient",
                schema: "HIS",
                type: "int",
                nullable: true);
            migrationBuilder.AddColumn<int>(
                name: "DependenceToHelp",
                table: "Patient",
                schema: "HIS",
                type: "int",
                nullable: true);
            migrationBuilder.AddColumn<int>(
                name: "Religion",
                table: "Patient",
                schema: "HIS",
                type: "int",
                nullable: true);

            // The explicit nvarchar(500) type and the maxLength of 500 agree, so the database
            // column and the EF model both cap this text at 500 characters.
            migrationBuilder.AddColumn<string>(
                name: "InitialBiography",
                table: "Admission",
                schema: "HIS",
                type: "nvarchar(500)",
                maxLength: 500,
                nullable: true);

            // The name and the phone number share a 50-character limit, so values longer than 50
            // characters do not fit either column.
            migrationBuilder.AddColumn<string>(
                name: "PatientAccompanyName",
                table: "Admission",
                schema: "HIS",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: true);
            migrationBuilder.AddColumn<string>(
                name: "PatientAccompanyPhoneNumber",
                table: "Admission",
                schema: "HIS",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: true);
        }

        /// <summary>
        /// Reverses Up column by column, and dropping the columns discards any data already written
        /// to them.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "AlzheimerType",
                table: "Patient",
                schema: "HIS");
            migrationBuilder.DropColumn(
                name: "Cult",
                table: "Patient",
                schema: "HIS");
            migrationBuilder.DropColumn(
                name: "DependenceToHelp",
                table: "Patient",
                schema: "HIS");
            migrationBuilder.DropColumn(
                name: "Religion",
                table: "Patient",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "InitialBiography",
                table: "Admission",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "PatientAccompanyName",
                table: "Admission",
                schema: "HIS");
            // Up creates no index or key over these columns, so each drop stands alone and the
            // order of the drops does not matter.
            migrationBuilder.DropColumn(
                name: "PatientAccompanyPhoneNumber",
                table: "Admission",
                schema: "HIS");
        }
    }
}
