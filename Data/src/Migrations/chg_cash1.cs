/*
 * EF Core migration that renames the HIS.Cash column PayType to PaymentType and adds a required
 * int CashOperationType column; Down undoes both steps.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;


#nullable disable
namespace Data.Migrations
{
  [DbContext(typeof (PortalDbContext))]
  [Migration("20210701071446_chg_cash1")]
  public partial class chg_cash1 : Migration
  {
    protected override void Up(MigrationBuilder migrationBuilder)
    {
      migrationBuilder.RenameColumn(name: "PayType", table: "Cash", newName: "PaymentType", schema: "HIS");
      // The defaultValue of 0 fills existing rows, since the column is non-nullable.
      migrationBuilder.AddColumn<int>(name: "CashOperationType", table: "Cash", type: "int", nullable: false, defaultValue: 0, schema: "HIS");
    }

    protected override void Down(MigrationBuilder migrationBuilder)
    {
      // Runs Up's steps in reverse order, so the column added last is dropped first.
      migrationBuilder.DropColumn(name: "CashOperationType", table: "Cash", schema: "HIS");
      migrationBuilder.RenameColumn(name: "PaymentType", table: "Cash", newName: "PayType", schema: "HIS");
    }
  }
}
