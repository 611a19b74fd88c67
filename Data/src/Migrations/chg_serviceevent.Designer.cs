using Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210607101527_chg_serviceevent")]
    public partial class chg_serviceevent : Migration 
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(name: "InsurerAmount2", table: "ServiceEvent", schema: "HIS");
            migrationBuilder.DropColumn(name: "InsurerBaseAmount", table: "ServiceEvent", schema: "HIS");
            migrationBuilder.DropColumn(name: "InsurerShareAmount", table: "ServiceEvent", schema: "HIS");
            migrationBuilder.DropColumn(name: "InsurerShareAmount2", table: "ServiceEvent", schema: "HIS");

            migrationBuilder.AlterColumn<decimal>(
                name: "TotalAmount",
                table: "ServiceEvent",
                type: "decimal(28,2)",
                schema: "HIS",
                nullable: false,
                oldClrType: typeof(decimal),
                oldType: "decimal(15,2)",
                precision: 28,
                oldPrecision: 15,
                scale: 2,
                oldScale: 2);

            migrationBuilder.AlterColumn<decimal>(
                name: "PayAmount",
                table: "ServiceEvent",
                type: "decimal(28,2)",
                schema: "HIS",
                nullable: false,
                oldClrType: typeof(decimal),
                oldType: "decimal(15,2)",
                precision: 28,
                oldPrecision: 15,
                scale: 2,
                oldScale: 2);

            migrationBuilder.AlterColumn<decimal>(
                name: "PatientAmount",
                table: "ServiceEvent",
                type: "decimal(28,2)",
                schema: "HIS",
                nullable: true,
                oldClrType: typeof(decimal),
                oldType: "decimal(15,2)",
                oldNullable: true,
                precision: 28,
                oldPrecision: 15,
                scale: 2,
                oldScale: 2);

            // COlumn追加
            migrationBuilder.AddColumn<decimal>(
                name: "Amount",
                table: "ServiceEvent",
                type: "decimal(28,2)",
                schema: "HIS",
                nullable: false,
                defaultValue: 0m,
                precision: 28,
                scale: 2);

            migrationBuilder.AddColumn<decimal>(
                name: "Insurer1Amount",
                table: "ServiceEvent",
                type: "decimal(28,2)",
                schema: "HIS",
                nullable: true,
                precision: 28,
                scale: 2);

            migrationBuilder.AddColumn<decimal>(
                name: "Insurer1ShareAmount",
                table: "ServiceEvent",
                type: "decimal(28,2)",
                schema: "HIS",
                nullable: true,
                precision: 28,
                scale: 2);

            migrationBuilder.AddColumn<decimal>(
                name: "Insurer2Amount",
                table: "ServiceEvent",
                type: "decimal(28,2)",
                schema: "HIS",
                nullable: true,
                precision: 28,
                scale: 2);

            migrationBuilder.AddColumn<decimal>(
                name: "Insurer2LimitAmount",
                table: "ServiceEvent",
                type: "decimal(28,2)",
                schema: "HIS",
                nullable: true,
                precision: 28,
                scale: 2);

            migrationBuilder.AddColumn<int>(
                name: "Insurer2Percent",
                table: "ServiceEvent",
                type: "int",
                schema: "HIS",
                nullable: true);

            migrationBuilder.AddColumn<decimal>(
                name: "Insurer2ShareAmount",
                table: "ServiceEvent",
                type: "decimal(28,2)",
                schema: "HIS",
                nullable: true,
                precision: 28,
                scale: 2);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(name: "Amount", table: "ServiceEvent", schema: "HIS");
            migrationBuilder.DropColumn(name: "Insurer1Amount", table: "ServiceEvent", schema: "HIS");
            migrationBuilder.DropColumn(name: "Insurer1ShareAmount", table: "ServiceEvent", schema: "HIS");
            migrationBuilder.DropColumn(name: "Insurer2Amount", table: "ServiceEvent", schema: "HIS");
            migrationBuilder.DropColumn(name: "Insurer2LimitAmount", table: "ServiceEvent", schema: "HIS");
            migrationBuilder.DropColumn(name: "Insurer2Percent", table: "ServiceEvent", schema: "HIS");
            migrationBuilder.DropColumn(name: "Insurer2ShareAmount", table: "ServiceEvent", schema: "HIS");

            migrationBuilder.AlterColumn<decimal>(
                name: "TotalAmount",
                table: "ServiceEvent",
                type: "decimal(15,2)",
                schema: "HIS",
                nullable: false,
                oldClrType: typeof(decimal),
                oldType: "decimal(28,2)",
                precision: 15,
                oldPrecision: 28,
                scale: 2,
                oldScale: 2);

            migrationBuilder.AlterColumn<decimal>(
                name: "PayAmount",
                table: "ServiceEvent",
                type: "decimal(15,2)",
                schema: "HIS",
                nullable: false,
                oldClrType: typeof(decimal),
                oldType: "decimal(28,2)",
                precision: 15,
                oldPrecision: 28,
                scale: 2,
                oldScale: 2);

            migrationBuilder.AlterColumn<decimal>(
                name: "PatientAmount",
                table: "ServiceEvent",
                type: "decimal(15,2)",
                schema: "HIS",
                nullable: true,
                oldClrType: typeof(decimal),
                oldType: "decimal(28,2)",
                oldNullable: true,
                precision: 15,
                oldPrecision: 28,
                scale: 2,
                oldScale: 2);

            // COlumn追加
            migrationBuilder.AddColumn<decimal>(
                name: "InsurerAmount2",
                table: "ServiceEvent",
                type: "decimal(15,2)",
                schema: "HIS",
                nullable: true,
                precision: 15,
                scale: 2);

            migrationBuilder.AddColumn<decimal>(
                name: "InsurerBaseAmount",
                table: "ServiceEvent",
                type: "decimal(15,2)",
                schema: "HIS",
                nullable: true,
                precision: 15,
                scale: 2);

            migrationBuilder.AddColumn<decimal>(
                name: "InsurerShareAmount",
                table: "ServiceEvent",
                type: "decimal(15,2)",
                schema: "HIS",
                nullable: true,
                precision: 15,
                scale: 2);

            migrationBuilder.AddColumn<decimal>(
                name: "InsurerShareAmount2",
                table: "ServiceEvent",
                type: "decimal(15,2)",
                schema: "HIS",
                nullable: true,
                precision: 15,
                scale: 2);
        }
    }
}
