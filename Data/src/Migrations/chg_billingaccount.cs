/*
 * Reverses which side of the link between HIS.Cash and BillingAccounts holds the foreign key. Up
 * removes the key and index on Cash.BillingAccountId, then gives BillingAccounts a required CashId
 * column with an index and a cascading key to Cash. Down undoes these steps in the opposite order.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210614073813_chg_billingaccount")]
    public partial class chg_billingaccount : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Only the constraint and its index are removed, and Cash.BillingAccountId stays in
            // place, so Down can index and constrain that column again.
            migrationBuilder.DropForeignKey(
                name: "FK_Cash_BillingAccounts_BillingAccountId",
                schema: "HIS",
                table: "Cash");

            migrationBuilder.DropIndex(
                name: "IX_Cash_BillingAccountId",
                schema: "HIS",
                table: "Cash");

            // Existing rows receive 0, so the foreign key below is added only if each such row
            // then matches a Cash row whose CashId is 0.
            migrationBuilder.AddColumn<long>(
                name: "CashId",
                table: "BillingAccounts",
                type: "bigint",
                nullable: false,
                defaultValue: 0L);

            // No schema is given for BillingAccounts, so it lives in the connection's default
            // schema.
            migrationBuilder.CreateIndex(
                name: "IX_BillingAccounts_CashId",
                table: "BillingAccounts",
                column: "CashId");

            // Cascade means deleting a Cash row also deletes the billing accounts pointing at it.
            migrationBuilder.AddForeignKey(
                name: "FK_BillingAccounts_Cash_CashId",
                table: "BillingAccounts",
                column: "CashId",
                principalSchema: "HIS",
                principalTable: "Cash",
                principalColumn: "CashId",
                onDelete: ReferentialAction.Cascade);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The key goes first, then the index, then the column, because a column cannot be
            // dropped while a constraint or index still uses it.
            migrationBuilder.DropForeignKey(
                name: "FK_BillingAccounts_Cash_CashId",
                table: "BillingAccounts");

            migrationBuilder.DropIndex(
                name: "IX_BillingAccounts_CashId",
                table: "BillingAccounts");

            migrationBuilder.DropColumn(
                name: "CashId",
                table: "BillingAccounts");

            migrationBuilder.CreateIndex(
                name: "IX_Cash_BillingAccountId",
                schema: "HIS",
                table: "Cash",
                column: "BillingAccountId");

            // The restored key uses Restrict, so a referenced billing account cannot be deleted
            // while Cash rows point at it.
            migrationBuilder.AddForeignKey(
                name: "FK_Cash_BillingAccounts_BillingAccountId",
                schema: "HIS",
                table: "Cash",
                column: "BillingAccountId",
                principalTable: "BillingAccounts",
                principalColumn: "BillingAccountId",
                onDelete: ReferentialAction.Restrict);
        }
    }
}
