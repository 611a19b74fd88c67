/*
 * Reshapes the schema behind PortalDbContext. Several tables in the HIS, UIS and Sync schemas gain
 * nullable PupDateTime, PushedDateTime and BaseTableTraceId columns, and IntegratedCode is added
 * beside a PersianName column that shrinks from 300 to 100 characters. Patient.RelationId becomes
 * optional. On Admission, the two timestamp columns come from renaming SendDateSync and
 * ReceivedDateSync, which keeps their data, while IsSendData is dropped. Down reverses each step,
 * but it cannot bring back dropped IsSendData values, and it turns NULL RelationId values into
 * zero.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PortalDbContext))]
    [Migration("20240709151712_init_PushTemp")]
    public partial class init_PushTemp : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The Admission flag column is removed outright, so its values are lost; Down re-adds
            // the column but leaves it empty.
            migrationBuilder.DropColumn(
                name: "IsSendData",
                table: "Admission",
                schema: "HIS");

            // Renaming instead of adding keeps the values already stored in SendDateSync, which is
            // why Admission gets no AddColumn for PushedDateTime or PupDateTime later in Up.
            migrationBuilder.RenameColumn(
                name: "SendDateSync",
                table: "Admission",
                newName: "PushedDateTime",
                schema: "HIS");

            // ReceivedDateSync becomes PupDateTime the same way, with its data intact.
            migrationBuilder.RenameColumn(
                name: "ReceivedDateSync",
                table: "Admission",
                newName: "PupDateTime",
                schema: "HIS");

            // Shrinking from 300 to 100 characters makes SQL Server reject the ALTER if any stored
            // value is longer than 100 characters, so such rows must be shortened before this
            // migration runs.
            migrationBuilder.AlterColumn<string>(
                name: "PersianName",
                table: "SyncMasterServiceView",
                type: "nvarchar(100)",
                maxLength: 100,
                schema: "Sync",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(300)",
                oldMaxLength: 300,
                oldNullable: true);

            // Added as nullable, so existing rows simply get NULL and no default value is needed;
            // this holds for every AddColumn in Up.
            migrationBuilder.AddColumn<string>(
                name: "IntegratedCode",
                table: "SyncMasterServiceView",
                type: "nvarchar(100)",
                maxLength: 100,
                schema: "Sync",
                nullable: true);

            // ServiceEvent's trace id is bigint, while Patient and Doctors use int and AppUsers
            // uses nvarchar(max), so code reading BaseTableTraceId has to match each table's own
            // type.
            migrationBuilder.AddColumn<long>(
                name: "BaseTableTraceId",
                table: "ServiceEvent",
                type: "bigint",
                schema: "HIS",
                nullable: true);

            // Both timestamp columns are nullable datetime2 here and on every other table, so rows
            // that existed before this migration hold NULL in them.
            migrationBuilder.AddColumn<DateTime>(
                name: "PupDateTime",
                table: "ServiceEvent",
                type: "datetime2",
                schema: "HIS",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "PushedDateTime",
                table: "ServiceEvent",
                type: "datetime2",
                schema: "HIS",
                nullable: true);

            // Only nullability changes and the type stays int, so existing RelationId values are
            // untouched.
            migrationBuilder.AlterColumn<int>(
                name: "RelationId",
                table: "Patient",
                type: "int",
                schema: "HIS",
                nullable: true,
                oldClrType: typeof(int),
                oldType: "int");

            // Patient's trace id is int, unlike the bigint used for ServiceEvent and
            // MasterService.
            migrationBuilder.AddColumn<int>(
                name: "BaseTableTraceId",
                table: "Patient",
                type: "int",
                schema: "HIS",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "PupDateTime",
                table: "Patient",
                type: "datetime2",
                schema: "HIS",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "PushedDateTime",
                table: "Patient",
                type: "datetime2",
                schema: "HIS",
                nullable: true);

            // This is the same 300-to-100 shrink as on SyncMasterServiceView, with the same
            // requirement that no existing PersianName exceeds 100 characters.
            migrationBuilder.AlterColumn<string>(
                name: "PersianName",
                table: "MasterService",
                type: "nvarchar(100)",
                maxLength: 100,
                schema: "HIS",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(300)",
                oldMaxLength: 300,
                oldNullable: true);

            migrationBuilder.AddColumn<long>(
                name: "BaseTableTraceId",
                table: "MasterService",
                type: "bigint",
                schema: "HIS",
                nullable: true);

            // Uses the same nvarchar(100) definition as the IntegratedCode column added to
            // SyncMasterServiceView.
            migrationBuilder.AddColumn<string>(
                name: "IntegratedCode",
                table: "MasterService",
                type: "nvarchar(100)",
                maxLength: 100,
                schema: "HIS",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "PupDateTime",
                table: "MasterService",
                type: "datetime2",
                schema: "HIS",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "PushedDateTime",
                table: "MasterService",
                type: "datetime2",
                schema: "HIS",
                nullable: true);

            // Doctors gets an int trace id, and SyncId below is added only to this table.
            migrationBuilder.AddColumn<int>(
                name: "BaseTableTraceId",
                table: "Doctors",
                type: "int",
                schema: "HIS",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "PupDateTime",
                table: "Doctors",
                type: "datetime2",
                schema: "HIS",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "PushedDateTime",
                table: "Doctors",
                type: "datetime2",
                schema: "HIS",
                nullable: true);

            // SyncId is a nullable int, so existing doctors start with NULL; Down drops it again.
            migrationBuilder.AddColumn<int>(
                name: "SyncId",
                table: "Doctors",
                type: "int",
                schema: "HIS",
                nullable: true);

            // AppUsers sits in the UIS schema, and its BaseTableTraceId is nvarchar(max) text
            // rather than a number.
            migrationBuilder.AddColumn<string>(
                name: "BaseTableTraceId",
                table: "AppUsers",
                type: "nvarchar(max)",
                schema: "UIS",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "PupDateTime",
                table: "AppUsers",
                type: "datetime2",
                schema: "UIS",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "PushedDateTime",
                table: "AppUsers",
                type: "datetime2",
                schema: "UIS",
                nullable: true);

            // AdmissionWardDetail receives all three columns, with a bigint trace id.
            migrationBuilder.AddColumn<long>(
                name: "BaseTableTraceId",
                table: "AdmissionWardDetail",
                type: "bigint",
                schema: "HIS",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "PupDateTime",
                table: "AdmissionWardDetail",
                type: "datetime2",
                schema: "HIS",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "PushedDateTime",
                table: "AdmissionWardDetail",
                type: "datetime2",
                schema: "HIS",
                nullable: true);

            // Admission already has both timestamp columns from the renames at the top of Up, so
            // only the trace id is added here.
            migrationBuilder.AddColumn<long>(
                name: "BaseTableTraceId",
                table: "Admission",
                type: "bigint",
                schema: "HIS",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down starts by dropping every column Up added, so any data written to them since is
            // discarded.
            migrationBuilder.DropColumn(
                name: "IntegratedCode",
                table: "SyncMasterServiceView",
                schema: "Sync");

            migrationBuilder.DropColumn(
                name: "BaseTableTraceId",
                table: "ServiceEvent",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "PupDateTime",
                table: "ServiceEvent",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "PushedDateTime",
                table: "ServiceEvent",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "BaseTableTraceId",
                table: "Patient",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "PupDateTime",
                table: "Patient",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "PushedDateTime",
                table: "Patient",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "BaseTableTraceId",
                table: "MasterService",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "IntegratedCode",
                table: "MasterService",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "PupDateTime",
                table: "MasterService",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "PushedDateTime",
                table: "MasterService",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "BaseTableTraceId",
                table: "Doctors",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "PupDateTime",
                table: "Doctors",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "PushedDateTime",
                table: "Doctors",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "SyncId",
                table: "Doctors",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "BaseTableTraceId",
                table: "AppUsers",
                schema: "UIS");

            migrationBuilder.DropColumn(
                name: "PupDateTime",
                table: "AppUsers",
                schema: "UIS");

            migrationBuilder.DropColumn(
                name: "PushedDateTime",
                table: "AppUsers",
                schema: "UIS");

            migrationBuilder.DropColumn(
                name: "BaseTableTraceId",
                table: "AdmissionWardDetail",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "PupDateTime",
                table: "AdmissionWardDetail",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "PushedDateTime",
                table: "AdmissionWardDetail",
                schema: "HIS");

            // Each of these steps touches a different column, so dropping Admission's trace id
            // before the renames below does not interfere with them.
            migrationBuilder.DropColumn(
                name: "BaseTableTraceId",
                table: "Admission",
                schema: "HIS");

            // Renaming back restores the old column name, and the values carried through the
            // rename in Up come back with it.
            migrationBuilder.RenameColumn(
                name: "PushedDateTime",
                table: "Admission",
                schema: "HIS",
                newName: "SendDateSync");

            migrationBuilder.RenameColumn(
                name: "PupDateTime",
                table: "Admission",
                schema: "HIS",
                newName: "ReceivedDateSync");

            // Widening back to 300 characters cannot fail on length, because every value already
            // fits in 100.
            migrationBuilder.AlterColumn<string>(
                name: "PersianName",
                table: "SyncMasterServiceView",
                type: "nvarchar(300)",
                maxLength: 300,
                schema: "Sync",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(100)",
                oldMaxLength: 100,
                oldNullable: true);

            // Moving RelationId from nullable to required with defaultValue 0 makes EF Core's SQL
            // Server generator first set NULL values to 0 and then apply NOT NULL. Patients stored
            // without a relation therefore end up with 0 and can no longer be told apart from a
            // real 0.
            migrationBuilder.AlterColumn<int>(
                name: "RelationId",
                table: "Patient",
                type: "int",
                schema: "HIS",
                nullable: false,
                defaultValue: 0,
                oldClrType: typeof(int),
                oldType: "int",
                oldNullable: true);

            // Restores MasterService.PersianName to 300 characters, matching the view restored
            // above.
            migrationBuilder.AlterColumn<string>(
                name: "PersianName",
                table: "MasterService",
                type: "nvarchar(300)",
                maxLength: 300,
                schema: "HIS",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(100)",
                oldMaxLength: 100,
                oldNullable: true);

            // IsSendData comes back as a nullable bit, so every Admission row holds NULL instead
            // of the flag it had before Up dropped the column.
            migrationBuilder.AddColumn<bool>(
                name: "IsSendData",
                table: "Admission",
                type: "bit",
                schema: "HIS",
                nullable: true);
        }
    }
}
