/*
 * Renames the insurance-box table to InsuranceBoxs and gives insurers an optional link to a new
 * HIS.InsuranceGroup table. Up first detaches the insurer foreign key and the box primary key,
 * renames the table and re-creates the key under the new name. It then adds the group table, the
 * insurer column, its index and both foreign keys. Down undoes these steps in roughly reverse
 * order, and both directions are ordered so nothing is dropped while another object still depends
 * on it.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    public partial class add_insGroups : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The box primary key cannot be dropped while this foreign key still references it.
            migrationBuilder.DropForeignKey(
                name: "FK_Insurer_InsuranceBox_InsuranceBoxId",
                table: "Insurer",
                schema: "HIS");

            // Dropped only so it can be re-created under a name matching the renamed table; the
            // box tables take no schema argument, so they sit in the connection's default schema.
            migrationBuilder.DropPrimaryKey(
                name: "PK_InsuranceBox",
                table: "InsuranceBox");

            migrationBuilder.RenameTable(
                name: "InsuranceBox",
                newName: "InsuranceBoxs");

            // Nullable, so existing insurer rows get null and satisfy the foreign key added below
            // without any backfill.
            migrationBuilder.AddColumn<int>(
                name: "InsuranceGroupId",
                schema: "HIS",
                table: "Insurer",
                type: "int",
                nullable: true);

            migrationBuilder.AddPrimaryKey(
                name: "PK_InsuranceBoxs",
                table: "InsuranceBoxs",
                column: "InsuranceBoxId");

            // The identity seed 1 and step 1 number groups 1, 2, 3 and so on. The LastUpdated
            // default round-trips GETDATE through style-120 text, which drops fractional seconds.
            // ts is a rowversion that SQL Server changes on every update and EF Core checks to
            // detect concurrent edits.
            migrationBuilder.CreateTable(
                name: "InsuranceGroup",
                schema: "HIS",
                columns: table => new
                {
                    InsuranceGroupId = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    InsuranceGroupCode = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    InsuranceGroupName = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: true),
                    LastUser = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                    LastUpdated = table.Column<DateTime>(type: "datetime2", nullable: false, defaultValueSql: "CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))"),
                    RecordState = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                    StateTime = table.Column<DateTime>(type: "datetime2", nullable: true),
                    RecordStatus = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                    StatusTime = table.Column<DateTime>(type: "datetime2", nullable: true),
                    InActive = table.Column<bool>(type: "bit", nullable: false),
                    ts = table.Column<byte[]>(type: "rowversion", rowVersion: true, nullable: true),
                    CloudUpdated = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CloudStatus = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_InsuranceGroup", x => x.InsuranceGroupId);
                });

            // Indexes the new foreign key column so looking up a group's insurers does not scan
            // Insurer.
            migrationBuilder.CreateIndex(
                name: "IX_Insurer_InsuranceGroupId",
                schema: "HIS",
                table: "Insurer",
                column: "InsuranceGroupId");

            // Restrict makes deleting a box that an insurer still references fail instead of
            // cascading to the insurer.
            migrationBuilder.AddForeignKey(
                name: "FK_Insurer_InsuranceBoxs_InsuranceBoxId",
                schema: "HIS",
                table: "Insurer",
                column: "InsuranceBoxId",
                principalTable: "InsuranceBoxs",
                principalColumn: "InsuranceBoxId",
                onDelete: ReferentialAction.Restrict);

            // As with boxes, deleting a group still used by an insurer is refused; insurers with a
            // null group are unaffected.
            migrationBuilder.AddForeignKey(
                name: "FK_Insurer_InsuranceGroup_InsuranceGroupId",
                schema: "HIS",
                table: "Insurer",
                column: "InsuranceGroupId",
                principalSchema: "HIS",
                principalTable: "InsuranceGroup",
                principalColumn: "InsuranceGroupId",
                onDelete: ReferentialAction.Restrict);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Both foreign keys go first, because the group table and the box key they point to
            // are removed next.
            migrationBuilder.DropForeignKey(
                name: "FK_Insurer_InsuranceBoxs_InsuranceBoxId",
                schema: "HIS",
                table: "Insurer");

            migrationBuilder.DropForeignKey(
                name: "FK_Insurer_InsuranceGroup_InsuranceGroupId",
                schema: "HIS",
                table: "Insurer");

            migrationBuilder.DropTable(
                name: "InsuranceGroup",
                schema: "HIS");

            // SQL Server will not drop a column that an index still covers, so the index goes
            // before the column.
            migrationBuilder.DropIndex(
                name: "IX_Insurer_InsuranceGroupId",
                schema: "HIS",
                table: "Insurer");

            // Dropped before the rename and re-added below under the old table's key name.
            migrationBuilder.DropPrimaryKey(
                name: "PK_InsuranceBoxs",
                table: "InsuranceBoxs");

            migrationBuilder.DropColumn(
                name: "InsuranceGroupId",
                schema: "HIS",
                table: "Insurer");

            migrationBuilder.RenameTable(
                name: "InsuranceBoxs",
                newName: "InsuranceBox");

            migrationBuilder.AddPrimaryKey(
                name: "PK_InsuranceBox",
                table: "InsuranceBox",
                column: "InsuranceBoxId");

            // Restores the constraint under its original name, so the model matches the state
            // before Up ran.
            migrationBuilder.AddForeignKey(
                name: "FK_Insurer_InsuranceBox_InsuranceBoxId",
                schema: "HIS",
                table: "Insurer",
                column: "InsuranceBoxId",
                principalTable: "InsuranceBox",
                principalColumn: "InsuranceBoxId",
                onDelete: ReferentialAction.Restrict);
        }
    }
}
