/*
 * Moves the link between cash discounts and billing accounts from BillingAccount.CashDiscountId to
 * a new CashDiscount.BillingId. It also makes CashDiscount.AdmissionId optional, adds a LastAmount
 * value, and ties BillingAccount.UpdatedBy to UIS.AppUsers. Up applies these changes and Down
 * undoes them. Each method removes constraints before the indexes and columns they depend on, and
 * adds columns before the indexes and keys that use them.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20220109125817_cash_discount1")]
    public partial class cash_discount1 : Migration
    {
        /// <summary>
        /// Drops the old foreign key, then its index, then the column, because SQL Server refuses
        /// to drop a column that an index or constraint still uses.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_BillingAccount_CashDiscount_CashDiscountId",
                schema: "HIS",
                table: "BillingAccount");

            migrationBuilder.DropIndex(
                name: "IX_BillingAccount_CashDiscountId",
                schema: "HIS",
                table: "BillingAccount");

            migrationBuilder.DropColumn(
                name: "CashDiscountId",
                schema: "HIS",
                table: "BillingAccount");

            // Makes AdmissionId nullable, so a cash discount row no longer has to name an
            // admission.
            migrationBuilder.AlterColumn<long>(
                name: "AdmissionId",
                schema: "HIS",
                table: "CashDiscount",
                type: "bigint",
                nullable: true,
                oldClrType: typeof(long),
                oldType: "bigint");

            // Nullable, so existing cash discount rows stay valid with no billing account set.
            migrationBuilder.AddColumn<long>(
                name: "BillingId",
                schema: "HIS",
                table: "CashDiscount",
                type: "bigint",
                nullable: true);

            // decimal(9,2) holds nine digits with two after the point, so the largest value is
            // 9999999.99.
            migrationBuilder.AddColumn<decimal>(
                name: "LastAmount",
                schema: "HIS",
                table: "CashDiscount",
                type: "decimal(9,2)",
                precision: 9,
                scale: 2,
                nullable: true);

            // The unique index allows at most one cash discount per billing account. The filter
            // leaves rows with a null BillingId out of the index, so any number of them can exist;
            // without it, SQL Server would allow only one such row.
            migrationBuilder.CreateIndex(
                name: "IX_CashDiscount_BillingId",
                schema: "HIS",
                table: "CashDiscount",
                column: "BillingId",
                unique: true,
                filter: "[BillingId] IS NOT NULL");

            // Indexes UpdatedBy to support the foreign key added next.
            migrationBuilder.CreateIndex(
                name: "IX_BillingAccount_UpdatedBy",
                schema: "HIS",
                table: "BillingAccount",
                column: "UpdatedBy");

            // Restrict blocks deleting an AppUsers row while any billing account still names it in
            // UpdatedBy.
            migrationBuilder.AddForeignKey(
                name: "FK_BillingAccount_AppUsers_UpdatedBy",
                schema: "HIS",
                principalSchema: "UIS",
                table: "BillingAccount",
                column: "UpdatedBy",
                principalTable: "AppUsers",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            // Restrict blocks deleting a billing account while a cash discount points to it.
            migrationBuilder.AddForeignKey(
                name: "FK_CashDiscount_BillingAccount_BillingId",
                schema: "HIS",
                table: "CashDiscount",
                column: "BillingId",
                principalSchema: "HIS",
                principalTable: "BillingAccount",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }

        /// <summary>
        /// Reverses Up, dropping the new foreign keys first so that their indexes and columns can
        /// then be removed.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_BillingAccount_AppUsers_UpdatedBy",
                schema: "HIS",
                table: "BillingAccount");

            migrationBuilder.DropForeignKey(
                name: "FK_CashDiscount_BillingAccount_BillingId",
                schema: "HIS",
                table: "CashDiscount");

            migrationBuilder.DropIndex(
                name: "IX_CashDiscount_BillingId",
                schema: "HIS",
                table: "CashDiscount");

            migrationBuilder.DropIndex(
                name: "IX_BillingAccount_UpdatedBy",
                schema: "HIS",
                table: "BillingAccount");

            // Dropping BillingId discards which cash discount belonged to which billing account,
            // and the CashDiscountId column restored below starts out null.
            migrationBuilder.DropColumn(
                name: "BillingId",
                schema: "HIS",
                table: "CashDiscount");

            migrationBuilder.DropColumn(
                name: "LastAmount",
                schema: "HIS",
                table: "CashDiscount");

            // AdmissionId becomes required again, and the default value 0 gives rows that hold a
            // null a value they can keep.
            migrationBuilder.AlterColumn<long>(
                name: "AdmissionId",
                schema: "HIS",
                table: "CashDiscount",
                type: "bigint",
                nullable: false,
                defaultValue: 0L,
                oldClrType: typeof(long),
                oldType: "bigint",
                oldNullable: true);

            migrationBuilder.AddColumn<long>(
                name: "CashDiscountId",
                schema: "HIS",
                table: "BillingAccount",
                type: "bigint",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_BillingAccount_CashDiscountId",
                schema: "HIS",
                table: "BillingAccount",
                column: "CashDiscountId");

            // Recreates the old foreign key only after the column and index it relies on exist.
            migrationBuilder.AddForeignKey(
                name: "FK_BillingAccount_CashDiscount_CashDiscountId",
                schema: "HIS",
                table: "BillingAccount",
                column: "CashDiscountId",
                principalSchema: "HIS",
                principalTable: "CashDiscount",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }
    }
}
