/*
 * Moves the insurance box table and its links from one set of names to another, and adds a
 * nullable link column to the dashboard report category table. Up drops the two foreign keys and
 * the primary key that carry the old table name, renames the table and two of its columns, then
 * recreates the key and both foreign keys under the new names. Down undoes those steps in mirrored
 * order. The foreign keys must go before the primary key they point at, and the primary key must
 * exist again before any foreign key is re-added.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20230214050639_chg_insuranceBox")]
    public partial class chginsuranceBox : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_InsuranceDemand_InsuranceBoxs_InsuranceBoxId",
                schema: "Dashboard",
                table: "InsuranceDemand");

            migrationBuilder.DropForeignKey(
                name: "FK_Insurer_InsuranceBoxs_InsuranceBoxId",
                schema: "HIS",
                table: "Insurer");

            // The key constraint is named after the table, so it is dropped here and recreated
            // below as PK_InsuranceBox once the rename is done.
            migrationBuilder.DropPrimaryKey(
                name: "PK_InsuranceBoxs",
                table: "InsuranceBoxs");

            migrationBuilder.RenameTable(
                name: "InsuranceBoxs",
                newName: "InsuranceBox");

            // Column renames must name the new table, because the table rename above has already
            // run.
            migrationBuilder.RenameColumn(
                name: "BoxName",
                table: "InsuranceBox",
                newName: "Name");

            migrationBuilder.RenameColumn(
                name: "BoxCode",
                table: "InsuranceBox",
                newName: "Code");

            // Nullable, so existing category rows simply get null and no default value is needed.
            migrationBuilder.AddColumn<string>(
                name: "RelatedLink",
                schema: "Dashboard",
                table: "DashboardReportCategory",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddPrimaryKey(
                name: "PK_InsuranceBox",
                table: "InsuranceBox",
                column: "Id");

            // Restrict makes deleting a box row fail while any InsuranceDemand row still
            // references it.
            migrationBuilder.AddForeignKey(
                name: "FK_InsuranceDemand_InsuranceBox_InsuranceBoxId",
                schema: "Dashboard",
                table: "InsuranceDemand",
                column: "InsuranceBoxId",
                principalTable: "InsuranceBox",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_Insurer_InsuranceBox_InsuranceBoxId",
                schema: "HIS",
                table: "Insurer",
                column: "InsuranceBoxId",
                principalTable: "InsuranceBox",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }

        /// <summary>
        /// Dropping RelatedLink here discards whatever values were stored in it since Up ran.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_InsuranceDemand_InsuranceBox_InsuranceBoxId",
                schema: "Dashboard",
                table: "InsuranceDemand");

            migrationBuilder.DropForeignKey(
                name: "FK_Insurer_InsuranceBox_InsuranceBoxId",
                schema: "HIS",
                table: "Insurer");

            migrationBuilder.DropPrimaryKey(
                name: "PK_InsuranceBox",
                table: "InsuranceBox");

            migrationBuilder.DropColumn(
                name: "RelatedLink",
                schema: "Dashboard",
                table: "DashboardReportCategory");

            migrationBuilder.RenameTable(
                name: "InsuranceBox",
                newName: "InsuranceBoxs");

            // These renames target InsuranceBoxs because the table was renamed back just before.
            migrationBuilder.RenameColumn(
                name: "Name",
                table: "InsuranceBoxs",
                newName: "BoxName");

            migrationBuilder.RenameColumn(
                name: "Code",
                table: "InsuranceBoxs",
                newName: "BoxCode");

            // The primary key is restored before the foreign keys below, which need it as their
            // principal key.
            migrationBuilder.AddPrimaryKey(
                name: "PK_InsuranceBoxs",
                table: "InsuranceBoxs",
                column: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_InsuranceDemand_InsuranceBoxs_InsuranceBoxId",
                schema: "Dashboard",
                table: "InsuranceDemand",
                column: "InsuranceBoxId",
                principalTable: "InsuranceBoxs",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_Insurer_InsuranceBoxs_InsuranceBoxId",
                schema: "HIS",
                table: "Insurer",
                column: "InsuranceBoxId",
                principalTable: "InsuranceBoxs",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }
    }
}
