/*
 * Reverts a schema change by removing the internal messaging tables in the MSG schema, stripping
 * the added accounting and percentage columns from HIS.Doctors and UIS.AppUsers, and restoring the
 * Doctors percentage columns to their earlier shape.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    public partial class internalMsg1 : Migration
    {
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // InternalMessageFile and InternalMessageReceiver are dropped before InternalMessage,
            // so any foreign keys they hold to it are gone when it is dropped.
            migrationBuilder.DropTable(
                name: "InternalMessageFile",
                schema: "MSG");

            migrationBuilder.DropTable(
                name: "InternalMessageReceiver",
                schema: "MSG");

            migrationBuilder.DropTable(
                name: "InternalMessage",
                schema: "MSG");

            migrationBuilder.DropColumn(
                name: "MoeenCode",
                table: "Doctors",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "SharePercentage",
                table: "Doctors",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "TafzilCode",
                table: "Doctors",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "InsurerPercentage",
                table: "AppUsers",
                schema: "UIS");

            migrationBuilder.DropColumn(
                name: "MoeenCode",
                table: "AppUsers",
                schema: "UIS");

            migrationBuilder.DropColumn(
                name: "SharePercentage",
                table: "AppUsers",
                schema: "UIS");

            migrationBuilder.DropColumn(
                name: "TafzilCode",
                table: "AppUsers",
                schema: "UIS");

            migrationBuilder.DropColumn(
                name: "TaxPercentage",
                table: "AppUsers",
                schema: "UIS");

            // Converting float back to nullable int cannot keep fractions, so a stored 12.5 does
            // not come back as 12.5.
            migrationBuilder.AlterColumn<int>(
                name: "TaxPercentage",
                table: "Doctors",
                type: "int",
                schema: "HIS",
                nullable: true,
                oldClrType: typeof(double),
                oldType: "float",
                oldNullable: true);

            // Same float-to-int narrowing as TaxPercentage, applied to the Doctors insurer share.
            migrationBuilder.AlterColumn<int>(
                name: "InsurerPercentage",
                table: "Doctors",
                type: "int",
                schema: "HIS",
                nullable: true,
                oldClrType: typeof(double),
                oldType: "float",
                oldNullable: true);

            // decimal(4,2) keeps two digits on each side of the point, so the largest value is
            // 99.99 and 100 will not fit. Since the column is nullable with no default, existing
            // doctors get null here.
            migrationBuilder.AddColumn<decimal>(
                name: "DoctorSharePercentage",
                table: "Doctors",
                type: "decimal(4,2)",
                schema: "HIS",
                precision: 4,
                scale: 2,
                nullable: true);
        }
    }
}
