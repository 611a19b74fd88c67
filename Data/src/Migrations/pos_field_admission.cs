/*
 * Migration that adds a nullable LastPosIdentifier column to HIS.Admission and ties
 * HIS.BillingAccount.InsertedBy to UIS.AppUsers.Id through an index and a foreign key. Down
 * removes these changes in reverse order.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20211021171621_pos_field_admission")]
    public partial class pos_field_admission : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing Admission rows get null and no default value is needed.
            migrationBuilder.AddColumn<string>(
                name: "LastPosIdentifier",
                schema: "HIS",
                table: "Admission",
                type: "nvarchar(450)",
                maxLength: 450,
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_BillingAccount_InsertedBy",
                schema: "HIS",
                table: "BillingAccount",
                column: "InsertedBy");

            // Restrict makes the database refuse to delete an AppUsers row while any
            // BillingAccount still references it through InsertedBy.
            migrationBuilder.AddForeignKey(
                name: "FK_BillingAccount_AppUsers_InsertedBy",
                schema: "HIS",
                table: "BillingAccount",
                column: "InsertedBy",
                principalSchema: "UIS",
                principalTable: "AppUsers",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign key is dropped before the index on the same column, reversing the order
            // used in Up.
            migrationBuilder.DropForeignKey(
                name: "FK_BillingAccount_AppUsers_InsertedBy",
                schema: "HIS",
                table: "BillingAccount");

            migrationBuilder.DropIndex(
                name: "IX_BillingAccount_InsertedBy",
                schema: "HIS",
                table: "BillingAccount");

            // Any LastPosIdentifier values stored since Up ran are lost.
            migrationBuilder.DropColumn(
                name: "LastPosIdentifier",
                schema: "HIS",
                table: "Admission");
        }
    }
}
