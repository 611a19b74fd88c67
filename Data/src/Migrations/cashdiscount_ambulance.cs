/*
 * Reverts the schema changes for cash discounts, ambulance trip details, a second admission
 * provider and insurer percentages, using Entity Framework Core migration operations that run in
 * the order written. Foreign keys are removed before the tables they point to, and indexes before
 * the columns they cover. Columns added in the HIS schema and on Locations are then dropped, one
 * column is renamed back, and two column definitions are restored.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using System;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    public partial class cashdiscount_ambulance : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Both foreign keys go first, so that neither the CashDiscount table nor the
            // CashDiscountId and ProviderID2 columns are still referenced when they are dropped.
            migrationBuilder.DropForeignKey(
                name: "FK_Admission_AppUsers_ProviderID2",
                schema: "HIS",
                table: "Admission");

            migrationBuilder.DropForeignKey(
                name: "FK_BillingAccount_CashDiscount_CashDiscountId",
                schema: "HIS",
                table: "BillingAccount");

            migrationBuilder.DropTable(
                name: "CashDiscount",
                schema: "HIS");

            migrationBuilder.DropTable(
                name: "CashDiscountType",
                schema: "HIS");

            migrationBuilder.DropIndex(
                name: "IX_BillingAccount_CashDiscountId",
                schema: "HIS",
                table: "BillingAccount");

            migrationBuilder.DropIndex(
                name: "IX_Admission_ProviderID2",
                schema: "HIS",
                table: "Admission");

            // Locations is given without a schema, so these operations target the model's default
            // schema rather than HIS.
            migrationBuilder.DropColumn(
                name: "DisableDoctor",
                table: "Locations");

            migrationBuilder.DropColumn(
                name: "EnableSaveRelatedAdmissionInfo",
                table: "Locations");

            migrationBuilder.DropColumn(
                name: "DiffrentInsurerPercent",
                schema: "HIS",
                table: "InsurerHistoryDetail");

            migrationBuilder.DropColumn(
                name: "IsDiffrentInsurerPercent",
                schema: "HIS",
                table: "InsurerHistoryDetail");

            migrationBuilder.DropColumn(
                name: "CashDiscountId",
                schema: "HIS",
                table: "BillingAccount");

            migrationBuilder.DropColumn(
                name: "CashOperationType",
                schema: "HIS",
                table: "BillingAccount");

            migrationBuilder.DropColumn(
                name: "EndKM",
                schema: "HIS",
                table: "AdmissionInfo");

            migrationBuilder.DropColumn(
                name: "EndPoint",
                schema: "HIS",
                table: "AdmissionInfo");

            migrationBuilder.DropColumn(
                name: "StartKM",
                schema: "HIS",
                table: "AdmissionInfo");

            migrationBuilder.DropColumn(
                name: "StartPoint",
                schema: "HIS",
                table: "AdmissionInfo");

            migrationBuilder.DropColumn(
                name: "ProviderID2",
                schema: "HIS",
                table: "Admission");

            // This renames rather than drops, so the existing data in EnableSecondProvider is kept
            // under the IsDental name.
            migrationBuilder.RenameColumn(
                name: "EnableSecondProvider",
                table: "Locations",
                newName: "IsDental");

            // LetterDate becomes non-nullable again. The default of year 1, January 1, midnight
            // supplies the value that rows must have once nulls are no longer allowed.
            migrationBuilder.AlterColumn<DateTime>(
                name: "LetterDate",
                schema: "HIS",
                table: "AdmissionInfo",
                type: "datetime2",
                nullable: false,
                defaultValue: new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified),
                oldClrType: typeof(DateTime),
                oldType: "datetime2",
                oldNullable: true);

            // The column narrows from nvarchar(max) to nvarchar(50), so any stored value longer
            // than 50 characters will not fit the restored type.
            migrationBuilder.AlterColumn<string>(
                name: "InsuranceSerialNo2",
                schema: "HIS",
                table: "Admission",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);
        }
    }
}
