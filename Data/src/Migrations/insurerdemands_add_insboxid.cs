/*
 * Schema migration for Dashboard.InsuranceDemand that renames InsurerId to InsurerID and makes it
 * nullable, adds a nullable InsuranceBoxId column with an index and a foreign key to
 * InsuranceBoxs, and adds a required PersianMonth column. Up and Down run as mirror images, and
 * within each the foreign keys are dropped first and re-created last so that renames, type changes
 * and column removals never touch a column that a constraint still covers.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210530113522_insurerdemands_add_insboxid")]
    public partial class insurerdemands_add_insboxid : Migration
    {
        /// <summary>
        /// The order here matters: the old constraint goes first, then the rename and alteration,
        /// and only then the new constraints that point at the renamed or new columns.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The existing foreign key is bound to the old column name, so it is removed before
            // the column is renamed and altered, then re-created under its new name at the end of
            // Up.
            migrationBuilder.DropForeignKey(
                name: "FK_InsuranceDemand_Insurer_InsurerId",
                table: "InsuranceDemand",
                schema: "Dashboard");

            migrationBuilder.RenameColumn(
                name: "InsurerId",
                table: "InsuranceDemand",
                newName: "InsurerID",
                schema: "Dashboard");

            // The index is renamed to match the new column spelling, which keeps the names lined
            // up with the re-created foreign key.
            migrationBuilder.RenameIndex(
                name: "IX_InsuranceDemand_InsurerId",
                newName: "IX_InsuranceDemand_InsurerID",
                table: "InsuranceDemand",
                schema: "Dashboard");

            // Making InsurerID nullable lets a demand exist without an insurer.
            migrationBuilder.AlterColumn<int>(
                name: "InsurerID",
                table: "InsuranceDemand",
                type: "int",
                schema: "Dashboard",
                nullable: true,
                oldClrType: typeof(int),
                oldType: "int");

            // Existing rows start with null here because no default is given, so they reference no
            // insurance box until one is set.
            migrationBuilder.AddColumn<int>(
                name: "InsuranceBoxId",
                table: "InsuranceDemand",
                type: "int",
                schema: "Dashboard",
                nullable: true,
                defaultValue: null);

            // Because the column is required, defaultValue 0 is what every row already in the
            // table receives.
            migrationBuilder.AddColumn<int>(
                name: "PersianMonth",
                table: "InsuranceDemand",
                type: "int",
                schema: "Dashboard",
                nullable: false,
                defaultValue: 0);

            // The index is created before the foreign key that uses the same column.
            migrationBuilder.CreateIndex(
                name: "IX_InsuranceDemand_InsuranceBoxId",
                table: "InsuranceDemand",
                column: "InsuranceBoxId",
                schema: "Dashboard");

            // With Restrict, deleting an InsuranceBoxs row that a demand still references is
            // refused.
            migrationBuilder.AddForeignKey(
                name: "FK_InsuranceDemand_InsuranceBoxs_InsuranceBoxId",
                table: "InsuranceDemand",
                column: "InsuranceBoxId",
                principalTable: "InsuranceBoxs",
                schema: "Dashboard",
                principalColumn: "InsuranceBoxId",
                onDelete: ReferentialAction.Restrict);

            // The insurer foreign key is re-created against the renamed column, and it still
            // points at HIS.Insurer.
            migrationBuilder.AddForeignKey(
                name: "FK_InsuranceDemand_Insurer_InsurerID",
                table: "InsuranceDemand",
                column: "InsurerID",
                principalTable: "Insurer",
                principalSchema: "HIS",
                principalColumn: "InsurerID",
                onDelete: ReferentialAction.Restrict,
                schema: "Dashboard");
        }

        /// <summary>
        /// Undoes Up by working in the reverse order.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Both foreign keys are dropped first, because the columns and index they depend on
            // are removed or renamed below.
            migrationBuilder.DropForeignKey(
                name: "FK_InsuranceDemand_InsuranceBoxs_InsuranceBoxId",
                table: "InsuranceDemand",
                schema: "Dashboard");

            migrationBuilder.DropForeignKey(
                name: "FK_InsuranceDemand_Insurer_InsurerID",
                table: "InsuranceDemand",
                schema: "Dashboard");

            // The index is dropped before its column is removed.
            migrationBuilder.DropIndex(
                name: "IX_InsuranceDemand_InsuranceBoxId",
                table: "InsuranceDemand",
                schema: "Dashboard");

            migrationBuilder.DropColumn(
                name: "InsuranceBoxId",
                table: "InsuranceDemand",
                schema: "Dashboard");

            migrationBuilder.DropColumn(
                name: "PersianMonth",
                table: "InsuranceDemand",
                schema: "Dashboard");

            // The rename back to InsurerId happens before the column is altered, so the
            // AlterColumn refers to the restored name.
            migrationBuilder.RenameColumn(
                name: "InsurerID",
                table: "InsuranceDemand",
                newName: "InsurerId",
                schema: "Dashboard");

            migrationBuilder.RenameIndex(
                name: "IX_InsuranceDemand_InsurerID",
                newName: "IX_InsuranceDemand_InsurerId",
                table: "InsuranceDemand",
                schema: "Dashboard");

            // This restores the non-null constraint, and defaultValue 0 is given as the column's
            // default.
            migrationBuilder.AlterColumn<int>(
                name: "InsurerId",
                table: "InsuranceDemand",
                type: "int",
                schema: "Dashboard",
                nullable: false,
                defaultValue: 0,
                oldClrType: typeof(int),
                oldType: "int",
                oldNullable: true);

            // The original foreign key is re-created last, on the restored InsurerId column.
            migrationBuilder.AddForeignKey(
                name: "FK_InsuranceDemand_Insurer_InsurerId",
                table: "InsuranceDemand",
                column: "InsurerId",
                principalTable: "Insurer",
                principalSchema: "HIS",
                principalColumn: "InsurerID",
                onDelete: ReferentialAction.Restrict,
                schema: "Dashboard");
        }
    }
}
