/*
 * EF Core migration that adds three lookup-style columns to HIS.MasterService, Locations and
 * HIS.InsurersLocations, and fifteen more columns to HIS.DoctorFieldCategory. Up creates the
 * columns, then rewrites six rows keyed by Id 1 to 6 with values for fourteen of the new
 * DoctorFieldCategory columns. Down drops every column Up created, in the same order, so applying
 * Up and then Down restores the earlier schema. Data written into these columns between the two
 * runs is lost on Down.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    public partial class bmi_service1 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable nvarchar(max) needs no default, so existing MasterService rows simply get
            // NULL in the new column.
            migrationBuilder.AddColumn<string>(
                name: "BmiServiceCode",
                schema: "HIS",
                table: "MasterService",
                type: "nvarchar(max)",
                nullable: true);

            // No schema argument is given, so this column goes onto Locations in the connection's
            // default schema rather than HIS. Because it is non-nullable, every existing row is
            // filled with the default 0 when the column is added.
            migrationBuilder.AddColumn<int>(
                name: "BmiLocationCode",
                table: "Locations",
                type: "int",
                maxLength: 3,
                nullable: false,
                defaultValue: 0);

            // Nullable like the MasterService column, so existing InsurersLocations rows start
            // with NULL.
            migrationBuilder.AddColumn<string>(
                name: "BankMelliSenderCode",
                schema: "HIS",
                table: "InsurersLocations",
                type: "nvarchar(max)",
                nullable: true);

            // A length of 450 characters is 900 bytes in nvarchar, which is the SQL Server index
            // key limit, so this column can later be indexed. The same length recurs on InsertBy,
            // InsertedBy, UpdateBy and UpdatedBy.
            migrationBuilder.AddColumn<string>(
                name: "DeleteBy",
                schema: "HIS",
                table: "DoctorFieldCategory",
                type: "nvarchar(450)",
                maxLength: 450,
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "DeleteDate",
                schema: "HIS",
                table: "DoctorFieldCategory",
                type: "datetime2",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Description",
                schema: "HIS",
                table: "DoctorFieldCategory",
                type: "nvarchar(500)",
                maxLength: 500,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                schema: "HIS",
                table: "DoctorFieldCategory",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                schema: "HIS",
                table: "DoctorFieldCategory",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "InsertBy",
                schema: "HIS",
                table: "DoctorFieldCategory",
                type: "nvarchar(450)",
                maxLength: 450,
                nullable: true);

            // Non-nullable with a default of year 1, January 1, so existing rows get 0001-01-01
            // 00:00:00. datetime2 can hold that value, whereas the older datetime type starts at
            // 1753 and would reject it.
            migrationBuilder.AddColumn<DateTime>(
                name: "InsertDate",
                schema: "HIS",
                table: "DoctorFieldCategory",
                type: "datetime2",
                nullable: false,
                defaultValue: new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

            migrationBuilder.AddColumn<string>(
                name: "InsertIpAddress",
                schema: "HIS",
                table: "DoctorFieldCategory",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "InsertedBy",
                schema: "HIS",
                table: "DoctorFieldCategory",
                type: "nvarchar(450)",
                maxLength: 450,
                nullable: true);

            // Non-nullable bit, so every existing DoctorFieldCategory row is set to false (0) when
            // the column is created.
            migrationBuilder.AddColumn<bool>(
                name: "IsActive",
                schema: "HIS",
                table: "DoctorFieldCategory",
                type: "bit",
                nullable: false,
                defaultValue: false);

            // SQL Server generates rowversion values itself and changes them on every write to the
            // row. rowVersion: true marks the column as a concurrency token, so an EF update fails
            // if the stored value changed after the entity was read. Explicit writes to a
            // rowversion column are not allowed, which is why RowVersion is absent from the column
            // lists in the UpdateData calls below.
            migrationBuilder.AddColumn<byte[]>(
                name: "RowVersion",
                schema: "HIS",
                table: "DoctorFieldCategory",
                type: "rowversion",
                rowVersion: true,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "UpdateBy",
                schema: "HIS",
                table: "DoctorFieldCategory",
                type: "nvarchar(450)",
                maxLength: 450,
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "UpdateDate",
                schema: "HIS",
                table: "DoctorFieldCategory",
                type: "datetime2",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "UpdateIpAddress",
                schema: "HIS",
                table: "DoctorFieldCategory",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "UpdatedBy",
                schema: "HIS",
                table: "DoctorFieldCategory",
                type: "nvarchar(450)",
                maxLength: 450,
                nullable: true);

            // Issues an UPDATE on the row with Id 1, pairing columns and values by position. For
            // example, the third column, Description, gets the third value, null. The seventh,
            // InsertDate, gets 0001-01-01 and the tenth, IsActive, gets false. These values equal
            // what AddColumn already put in the row, so the stored data ends the same as after the
            // column additions alone.
            migrationBuilder.UpdateData(
                schema: "HIS",
                table: "DoctorFieldCategory",
                keyColumn: "Id",
                keyValue: 1,
                columns: new[] { "DeleteBy", "DeleteDate", "Description", "GuidClient", "GuidController", "InsertBy", "InsertDate", "InsertIpAddress", "InsertedBy", "IsActive", "UpdateBy", "UpdateDate", "UpdateIpAddress", "UpdatedBy" },
                values: new object[] { null, null, null, null, null, null, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, null, false, null, null, null, null });

            // Same fourteen columns and values as for Id 1, applied to the row with Id 2. The
            // columns and values arrays must stay the same length and in the same order, or values
            // land in the wrong columns.
            migrationBuilder.UpdateData(
                schema: "HIS",
                table: "DoctorFieldCategory",
                keyColumn: "Id",
                keyValue: 2,
                columns: new[] { "DeleteBy", "DeleteDate", "Description", "GuidClient", "GuidController", "InsertBy", "InsertDate", "InsertIpAddress", "InsertedBy", "IsActive", "UpdateBy", "UpdateDate", "UpdateIpAddress", "UpdatedBy" },
                values: new object[] { null, null, null, null, null, null, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, null, false, null, null, null, null });

            // Id 3 gets the identical null, 0001-01-01 and false values by position.
            migrationBuilder.UpdateData(
                schema: "HIS",
                table: "DoctorFieldCategory",
                keyColumn: "Id",
                keyValue: 3,
                columns: new[] { "DeleteBy", "DeleteDate", "Description", "GuidClient", "GuidController", "InsertBy", "InsertDate", "InsertIpAddress", "InsertedBy", "IsActive", "UpdateBy", "UpdateDate", "UpdateIpAddress", "UpdatedBy" },
                values: new object[] { null, null, null, null, null, null, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, null, false, null, null, null, null });

            // Id 4, same pairing of the fourteen columns with their values.
            migrationBuilder.UpdateData(
                schema: "HIS",
                table: "DoctorFieldCategory",
                keyColumn: "Id",
                keyValue: 4,
                columns: new[] { "DeleteBy", "DeleteDate", "Description", "GuidClient", "GuidController", "InsertBy", "InsertDate", "InsertIpAddress", "InsertedBy", "IsActive", "UpdateBy", "UpdateDate", "UpdateIpAddress", "UpdatedBy" },
                values: new object[] { null, null, null, null, null, null, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, null, false, null, null, null, null });

            // Id 5, same values. A row missing for this key is simply not updated, since the
            // statement filters on Id.
            migrationBuilder.UpdateData(
                schema: "HIS",
                table: "DoctorFieldCategory",
                keyColumn: "Id",
                keyValue: 5,
                columns: new[] { "DeleteBy", "DeleteDate", "Description", "GuidClient", "GuidController", "InsertBy", "InsertDate", "InsertIpAddress", "InsertedBy", "IsActive", "UpdateBy", "UpdateDate", "UpdateIpAddress", "UpdatedBy" },
                values: new object[] { null, null, null, null, null, null, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, null, false, null, null, null, null });

            // Last of the six keyed updates. It covers Id 6 with the same values, so rows 1
            // through 6 all end in the same state.
            migrationBuilder.UpdateData(
                schema: "HIS",
                table: "DoctorFieldCategory",
                keyColumn: "Id",
                keyValue: 6,
                columns: new[] { "DeleteBy", "DeleteDate", "Description", "GuidClient", "GuidController", "InsertBy", "InsertDate", "InsertIpAddress", "InsertedBy", "IsActive", "UpdateBy", "UpdateDate", "UpdateIpAddress", "UpdatedBy" },
                values: new object[] { null, null, null, null, null, null, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, null, false, null, null, null, null });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping columns needs no reverse of the UpdateData calls, because the values vanish
            // with the columns. Down removes the columns in the order Up added them.
            migrationBuilder.DropColumn(
                name: "BmiServiceCode",
                schema: "HIS",
                table: "MasterService");

            // No schema here either, matching Up, so the drop targets Locations in the default
            // schema. Naming HIS would point at a different table.
            migrationBuilder.DropColumn(
                name: "BmiLocationCode",
                table: "Locations");

            // Removes the InsurersLocations column along with any codes stored in it since Up ran.
            migrationBuilder.DropColumn(
                name: "BankMelliSenderCode",
                schema: "HIS",
                table: "InsurersLocations");

            // From here on, each of the fifteen columns Up added to DoctorFieldCategory is dropped
            // in turn.
            migrationBuilder.DropColumn(
                name: "DeleteBy",
                schema: "HIS",
                table: "DoctorFieldCategory");

            migrationBuilder.DropColumn(
                name: "DeleteDate",
                schema: "HIS",
                table: "DoctorFieldCategory");

            migrationBuilder.DropColumn(
                name: "Description",
                schema: "HIS",
                table: "DoctorFieldCategory");

            migrationBuilder.DropColumn(
                name: "GuidClient",
                schema: "HIS",
                table: "DoctorFieldCategory");

            migrationBuilder.DropColumn(
                name: "GuidController",
                schema: "HIS",
                table: "DoctorFieldCategory");

            migrationBuilder.DropColumn(
                name: "InsertBy",
                schema: "HIS",
                table: "DoctorFieldCategory");

            // The SQL Server provider drops the default constraint created for the 0001-01-01
            // value before dropping the column, so no separate constraint removal is needed.
            migrationBuilder.DropColumn(
                name: "InsertDate",
                schema: "HIS",
                table: "DoctorFieldCategory");

            migrationBuilder.DropColumn(
                name: "InsertIpAddress",
                schema: "HIS",
                table: "DoctorFieldCategory");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "DoctorFieldCategory");

            // This column also had a default (false), whose constraint is handled the same way as
            // InsertDate's.
            migrationBuilder.DropColumn(
                name: "IsActive",
                schema: "HIS",
                table: "DoctorFieldCategory");

            // Dropping the rowversion column also removes the concurrency check that the column
            // supported.
            migrationBuilder.DropColumn(
                name: "RowVersion",
                schema: "HIS",
                table: "DoctorFieldCategory");

            migrationBuilder.DropColumn(
                name: "UpdateBy",
                schema: "HIS",
                table: "DoctorFieldCategory");

            migrationBuilder.DropColumn(
                name: "UpdateDate",
                schema: "HIS",
                table: "DoctorFieldCategory");

            migrationBuilder.DropColumn(
                name: "UpdateIpAddress",
                schema: "HIS",
                table: "DoctorFieldCategory");

            // Final drop. After it, DoctorFieldCategory has only the columns it had before Up ran.
            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "DoctorFieldCategory");
        }
    }
}
