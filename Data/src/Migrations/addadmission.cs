/*
 * Schema rollback for the admission migration: Down removes the HIS Admission table and the
 * ReportsData ProcedureID column, and changes the column types of Doctors.UserID and
 * AppUsers.IsResetPasswordByAdmin.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    public abstract partial class addadmission : Migration
    {
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "Admission",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "ProcedureID",
                table: "ReportsData");

            // Doctors.UserID goes from nullable nvarchar(max) to nullable int, so each stored
            // value must convert to an integer.
            migrationBuilder.AlterColumn<int>(
                name: "UserID",
                table: "Doctors",
                type: "int",
                schema: "HIS",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            // The false default gives existing null rows a value when the column becomes
            // non-nullable.
            migrationBuilder.AlterColumn<bool>(
                name: "IsResetPasswordByAdmin",
                table: "AppUsers",
                type: "bit",
                schema: "UIS",
                nullable: false,
                defaultValue: false,
                oldClrType: typeof(bool),
                oldType: "bit",
                oldNullable: true);
        }
    }
}
