/*
 * Schema migration that adds two nullable columns to LocationReports and relaxes CashId in
 * HIS.BillingAccount from required to optional; Down removes both columns and makes CashId
 * required again, so the two methods must stay mirror images.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210822105419_reportsp")]
    public partial class reportsp : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable so that existing report rows need no value when the column is added.
            migrationBuilder.AddColumn<bool>(
                name: "IsUsingStoredProcedure",
                table: "LocationReports",
                type: "bit",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "StoredProcedureName",
                table: "LocationReports",
                type: "nvarchar(max)",
                nullable: true);

            // Only nullability changes here; the CLR type and the SQL type both stay long and
            // bigint.
            migrationBuilder.AlterColumn<long>(
                name: "CashId",
                schema: "HIS",
                table: "BillingAccount",
                type: "bigint",
                nullable: true,
                oldClrType: typeof(long),
                oldType: "bigint");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "IsUsingStoredProcedure",
                table: "LocationReports");

            migrationBuilder.DropColumn(
                name: "StoredProcedureName",
                table: "LocationReports");

            // Making CashId required again declares 0 as its default value, which gives existing
            // rows a value for the non-null column.
            migrationBuilder.AlterColumn<long>(
                name: "CashId",
                schema: "HIS",
                table: "BillingAccount",
                type: "bigint",
                nullable: false,
                defaultValue: 0L,
                oldClrType: typeof(long),
                oldType: "bigint",
                oldNullable: true);
        }
    }
}
