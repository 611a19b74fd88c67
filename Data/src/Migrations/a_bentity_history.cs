/*
 * Adds the same eleven columns to two tables in the HIS schema, SurgeryHistory and DiseaseHistory:
 * user and date columns for insert, update and delete, a description, two unbounded text columns,
 * an active flag and a row version. Entity Framework Core runs Up when the database is migrated
 * forward past this migration and Down when it is rolled back below it. Down drops exactly the
 * columns Up adds, so any column added to or removed from one method must be mirrored in the
 * other. Rows already in both tables are kept and receive a default or null for each new column.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    public partial class a_bentity_history : Migration
    {
        /// <summary>
        /// Adds the full column set to SurgeryHistory first, then repeats it for DiseaseHistory, so
        /// both tables end up with matching names, types, lengths and nullability.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The user columns are capped at 450 characters, which is 900 bytes in nvarchar and
            // fits SQL Server's index key size limit, unlike the nvarchar(max) columns below. The
            // column is nullable, so existing rows get null.
            migrationBuilder.AddColumn<string>(
                name: "DeleteBy",
                schema: "HIS",
                table: "SurgeryHistory",
                type: "nvarchar(450)",
                maxLength: 450,
                nullable: true);

            // Nullable datetime2, so rows with no delete recorded hold null here rather than a
            // placeholder date.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeleteDate",
                schema: "HIS",
                table: "SurgeryHistory",
                type: "datetime2",
                nullable: true);

            // Limited to 500 characters; SQL Server rejects a longer value on insert or update.
            migrationBuilder.AddColumn<string>(
                name: "Description",
                schema: "HIS",
                table: "SurgeryHistory",
                type: "nvarchar(500)",
                maxLength: 500,
                nullable: true);

            // nvarchar(max) has no length cap and cannot be an index key column; these two columns
            // stay null on existing rows.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                schema: "HIS",
                table: "SurgeryHistory",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                schema: "HIS",
                table: "SurgeryHistory",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "InsertBy",
                schema: "HIS",
                table: "SurgeryHistory",
                type: "nvarchar(450)",
                maxLength: 450,
                nullable: true);

            // The column is not nullable, so SQL Server needs a value for every existing row. The
            // default 0001-01-01 00:00:00 is the smallest datetime2 value, and every pre-existing
            // row will show it as its insert date.
            migrationBuilder.AddColumn<DateTime>(
                name: "InsertDate",
                schema: "HIS",
                table: "SurgeryHistory",
                type: "datetime2",
                nullable: false,
                defaultValue: new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

            // Not nullable with a default of false, so every pre-existing row is stored with bit 0
            // here. A query that filters on IsActive = 1 will not return those rows until they are
            // updated.
            migrationBuilder.AddColumn<bool>(
                name: "IsActive",
                schema: "HIS",
                table: "SurgeryHistory",
                type: "bit",
                nullable: false,
                defaultValue: false);

            // SQL Server fills a rowversion column for every row, existing ones included, and
            // changes the value automatically whenever the row is modified. rowVersion: true marks
            // the column as a row version in the migration model.
            migrationBuilder.AddColumn<byte[]>(
                name: "RowVersion",
                schema: "HIS",
                table: "SurgeryHistory",
                type: "rowversion",
                rowVersion: true,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "UpdateBy",
                schema: "HIS",
                table: "SurgeryHistory",
                type: "nvarchar(450)",
                maxLength: 450,
                nullable: true);

            // Nullable like DeleteDate, so rows with no update recorded keep null.
            migrationBuilder.AddColumn<DateTime>(
                name: "UpdateDate",
                schema: "HIS",
                table: "SurgeryHistory",
                type: "datetime2",
                nullable: true);

            // Starts the same eleven columns for DiseaseHistory, with the same types, lengths and
            // defaults as the SurgeryHistory set above.
            migrationBuilder.AddColumn<string>(
                name: "DeleteBy",
                schema: "HIS",
                table: "DiseaseHistory",
                type: "nvarchar(450)",
                maxLength: 450,
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "DeleteDate",
                schema: "HIS",
                table: "DiseaseHistory",
                type: "datetime2",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Description",
                schema: "HIS",
                table: "DiseaseHistory",
                type: "nvarchar(500)",
                maxLength: 500,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                schema: "HIS",
                table: "DiseaseHistory",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                schema: "HIS",
                table: "DiseaseHistory",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "InsertBy",
                schema: "HIS",
                table: "DiseaseHistory",
                type: "nvarchar(450)",
                maxLength: 450,
                nullable: true);

            // As on SurgeryHistory, existing DiseaseHistory rows get the minimum datetime2 value
            // because the column is not nullable.
            migrationBuilder.AddColumn<DateTime>(
                name: "InsertDate",
                schema: "HIS",
                table: "DiseaseHistory",
                type: "datetime2",
                nullable: false,
                defaultValue: new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

            // Existing DiseaseHistory rows also start with IsActive set to false.
            migrationBuilder.AddColumn<bool>(
                name: "IsActive",
                schema: "HIS",
                table: "DiseaseHistory",
                type: "bit",
                nullable: false,
                defaultValue: false);

            // Generated by the server like the SurgeryHistory row version; the application
            // supplies no value on insert.
            migrationBuilder.AddColumn<byte[]>(
                name: "RowVersion",
                schema: "HIS",
                table: "DiseaseHistory",
                type: "rowversion",
                rowVersion: true,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "UpdateBy",
                schema: "HIS",
                table: "DiseaseHistory",
                type: "nvarchar(450)",
                maxLength: 450,
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "UpdateDate",
                schema: "HIS",
                table: "DiseaseHistory",
                type: "datetime2",
                nullable: true);
        }

        /// <summary>
        /// Reverses Up by dropping the same eleven columns from each table. The data stored in them
        /// is lost, so rolling back and then migrating forward again restores the defaults rather
        /// than the earlier values.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Columns are dropped in the same table and column order in which Up added them.
            migrationBuilder.DropColumn(
                name: "DeleteBy",
                schema: "HIS",
                table: "SurgeryHistory");

            migrationBuilder.DropColumn(
                name: "DeleteDate",
                schema: "HIS",
                table: "SurgeryHistory");

            migrationBuilder.DropColumn(
                name: "Description",
                schema: "HIS",
                table: "SurgeryHistory");

            migrationBuilder.DropColumn(
                name: "GuidClient",
                schema: "HIS",
                table: "SurgeryHistory");

            migrationBuilder.DropColumn(
                name: "GuidController",
                schema: "HIS",
                table: "SurgeryHistory");

            migrationBuilder.DropColumn(
                name: "InsertBy",
                schema: "HIS",
                table: "SurgeryHistory");

            migrationBuilder.DropColumn(
                name: "InsertDate",
                schema: "HIS",
                table: "SurgeryHistory");

            migrationBuilder.DropColumn(
                name: "IsActive",
                schema: "HIS",
                table: "SurgeryHistory");

            migrationBuilder.DropColumn(
                name: "RowVersion",
                schema: "HIS",
                table: "SurgeryHistory");

            migrationBuilder.DropColumn(
                name: "UpdateBy",
                schema: "HIS",
                table: "SurgeryHistory");

            migrationBuilder.DropColumn(
                name: "UpdateDate",
                schema: "HIS",
                table: "SurgeryHistory");

            // Second half of the rollback, removing the DiseaseHistory copies of the columns.
            migrationBuilder.DropColumn(
                name: "DeleteBy",
                schema: "HIS",
                table: "DiseaseHistory");

            migrationBuilder.DropColumn(
                name: "DeleteDate",
                schema: "HIS",
                table: "DiseaseHistory");

            migrationBuilder.DropColumn(
                name: "Description",
                schema: "HIS",
                table: "DiseaseHistory");

            migrationBuilder.DropColumn(
                name: "GuidClient",
                schema: "HIS",
                table: "DiseaseHistory");

            migrationBuilder.DropColumn(
                name: "GuidController",
                schema: "HIS",
                table: "DiseaseHistory");

            migrationBuilder.DropColumn(
                name: "InsertBy",
                schema: "HIS",
                table: "DiseaseHistory");

            migrationBuilder.DropColumn(
                name: "InsertDate",
                schema: "HIS",
                table: "DiseaseHistory");

            migrationBuilder.DropColumn(
                name: "IsActive",
                schema: "HIS",
                table: "DiseaseHistory");

            migrationBuilder.DropColumn(
                name: "RowVersion",
                schema: "HIS",
                table: "DiseaseHistory");

            migrationBuilder.DropColumn(
                name: "UpdateBy",
                schema: "HIS",
                table: "DiseaseHistory");

            // Last drop; after it both tables are back to the columns they had before Up ran.
            migrationBuilder.DropColumn(
                name: "UpdateDate",
                schema: "HIS",
                table: "DiseaseHistory");
        }
    }
}
