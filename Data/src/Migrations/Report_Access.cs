/*
 * EF Core migration whose Up removes the optional link from UsersAccessLimitations to
 * DpcDepartments by dropping the foreign key, its index and the DepartmentsId column, while Down
 * rebuilds them in reverse order.
 */
#pragma warning disable CA1861

using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations {
    /// <inheritdoc />
    public partial class Report_Access : Migration {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder) {
            // The foreign key is dropped first because it depends on the index and column removed
            // next.
            migrationBuilder.DropForeignKey(
                name: "FK_UsersAccessLimitations_DpcDepartments_DepartmentsId",
                table: "UsersAccessLimitations");

            migrationBuilder.DropIndex(
                name: "IX_UsersAccessLimitations_DepartmentsId",
                table: "UsersAccessLimitations");

            // Dropping the column discards any stored department values, and Down does not bring
            // them back.
            migrationBuilder.DropColumn(
                name: "DepartmentsId",
                table: "UsersAccessLimitations");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder) {
            // The column is restored as nullable so existing rows can hold null in place of the
            // lost values.
            migrationBuilder.AddColumn<int>(
                name: "DepartmentsId",
                table: "UsersAccessLimitations",
                type: "int",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_UsersAccessLimitations_DepartmentsId",
                table: "UsersAccessLimitations",
                column: "DepartmentsId");

            // The key is added last, once its column and index exist, and points at ID_Key in
            // DpcDepartments.
            migrationBuilder.AddForeignKey(
                name: "FK_UsersAccessLimitations_DpcDepartments_DepartmentsId",
                table: "UsersAccessLimitations",
                column: "DepartmentsId",
                principalTable: "DpcDepartments",
                principalColumn: "ID_Key");
        }
    }
}
