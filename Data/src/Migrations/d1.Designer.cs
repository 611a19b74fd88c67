using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    public abstract partial class d1 : Migration
    {
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_Doctors_AppUsers_UserID",
                schema: "HIS",
                table: "Doctors");

            migrationBuilder.DropForeignKey(
                name: "FK_Doctors_Bank_BankId",
                schema: "HIS",
                table: "Doctors");

            migrationBuilder.DropTable(
                name: "Bank",
                schema: "HIS");

            migrationBuilder.DropIndex(
                name: "IX_Doctors_BankId",
                schema: "HIS",
                table: "Doctors");

            migrationBuilder.DropIndex(
                name: "IX_Doctors_UserID",
                schema: "HIS",
                table: "Doctors");

            migrationBuilder.DropColumn(
                name: "VisitFamilyType",
                schema: "HIS",
                table: "ServiceEvent");

            migrationBuilder.DropColumn(
                name: "RelationId",
                schema: "HIS",
                table: "Patient");

            migrationBuilder.DropColumn(
                name: "AccountNo",
                schema: "HIS",
                table: "Doctors");

            migrationBuilder.DropColumn(
                name: "BankId",
                schema: "HIS",
                table: "Doctors");

            migrationBuilder.DropColumn(
                name: "Email",
                schema: "HIS",
                table: "Doctors");

            migrationBuilder.DropColumn(
                name: "InsurerPercentage",
                schema: "HIS",
                table: "Doctors");

            migrationBuilder.DropColumn(
                name: "LicenseValidityDate",
                schema: "HIS",
                table: "Doctors");

            migrationBuilder.DropColumn(
                name: "MatabNo",
                schema: "HIS",
                table: "Doctors");

            migrationBuilder.DropColumn(
                name: "Sheba",
                schema: "HIS",
                table: "Doctors");

            migrationBuilder.DropColumn(
                name: "TaxPercentage",
                schema: "HIS",
                table: "Doctors");

            migrationBuilder.RenameColumn(
                name: "VisitFamilyType",
                schema: "HIS",
                table: "Patient",
                newName: "JanbazFamilyVisitType");

            migrationBuilder.RenameColumn(
                name: "DoctorSharePercentage",
                schema: "HIS",
                table: "Doctors",
                newName: "DoctroSharePercentage");

            migrationBuilder.RenameColumn(
                name: "VisitFamilyType",
                schema: "HIS",
                table: "Admission",
                newName: "JanbazFamilyAdmissionVisitType");

            migrationBuilder.AlterColumn<string>(
                name: "TelNo1",
                schema: "HIS",
                table: "Patient",
                type: "nvarchar(11)",
                maxLength: 11,
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(50)",
                oldMaxLength: 50,
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "HomeTel",
                schema: "HIS",
                table: "Patient",
                type: "nvarchar(11)",
                maxLength: 11,
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(50)",
                oldMaxLength: 50,
                oldNullable: true);

            migrationBuilder.AddColumn<int>(
                name: "FamilyRelativeId",
                schema: "HIS",
                table: "Patient",
                type: "int",
                nullable: true);

            migrationBuilder.CreateTable(
                name: "FamilyRelative",
                columns: table => new
                {
                    RelativeId = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    RelativeName = table.Column<string>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    RetiveCode = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_FamilyRelative", x => x.RelativeId);
                },
                schema: "HIS");

            migrationBuilder.InsertData(
                schema: "HIS",
                table: "FamilyRelative",
                columns: new[] { "RelativeId", "RelativeName", "RetiveCode" },
                values: new object[,]
                {
                    { 1, "خودش", 1 },
                    { 2, "پدر", 2 },
                    { 3, "مادر", 3 },
                    { 4, "همسر", 4 },
                    { 5, "پسر", 5 },
                    { 6, "دختر", 6 },
                    { 7, "برادر", 7 },
                    { 8, "خواهر", 8 }
                });

            migrationBuilder.CreateIndex(
                name: "IX_Patient_FamilyRelativeId",
                schema: "HIS",
                table: "Patient",
                column: "FamilyRelativeId");

            migrationBuilder.AddForeignKey(
                name: "FK_Patient_FamilyRelative_FamilyRelativeId",
                schema: "HIS",
                table: "Patient",
                column: "FamilyRelativeId",
                principalSchema: "HIS",
                principalTable: "FamilyRelative",
                principalColumn: "RelativeId",
                onDelete: ReferentialAction.Restrict);
        }
    }
}
