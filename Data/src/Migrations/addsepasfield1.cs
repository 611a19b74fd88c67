/*
 * Reverts a set of schema changes in the HIS schema when this migration is rolled back. First it
 * drops three foreign keys, the InsuranceBox table, two indexes and eight columns. Then it renames
 * several key columns and one index. Last, it re-adds the InsurerHistoryDetail foreign key under
 * the renamed column. The order matters, because each constraint and index must be gone before the
 * object it depends on is removed.
 */
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    /// <inheritdoc />
    public partial class addsepasfield1 : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign keys are dropped first. The table, indexes and columns they refer to are
            // removed below, and that removal would fail while a constraint still points at them.
            migrationBuilder.DropForeignKey(
                name: "FK_Insurer_InsuranceBox_InsuranceBoxId",
                schema: "HIS",
                table: "Insurer");

            migrationBuilder.DropForeignKey(
                name: "FK_InsurerHistoryDetail_InsurerHistory_InsurerHistoryId",
                schema: "HIS",
                table: "InsurerHistoryDetail");

            migrationBuilder.DropForeignKey(
                name: "FK_MasterServiceSubCategory_MasterServiceGroupCategory_GroupCategoryId",
                schema: "HIS",
                table: "MasterServiceSubCategory");

            // Nothing refers to this table any more, because
            // FK_Insurer_InsuranceBox_InsuranceBoxId was dropped above.
            migrationBuilder.DropTable(
                name: "InsuranceBox");

            // Each index is dropped before its column, GroupCategoryId or InsuranceBoxId, is
            // removed further down.
            migrationBuilder.DropIndex(
                name: "IX_MasterServiceSubCategory_GroupCategoryId",
                schema: "HIS",
                table: "MasterServiceSubCategory");

            migrationBuilder.DropIndex(
                name: "IX_Insurer_InsuranceBoxId",
                schema: "HIS",
                table: "Insurer");

            // Dropping a column discards every value stored in it, so rolling back loses the data
            // in these Patient, Insurer, MasterService and Admission columns.
            migrationBuilder.DropColumn(
                name: "FatherLastName",
                schema: "HIS",
                table: "Patient");

            migrationBuilder.DropColumn(
                name: "MotherFirstName",
                schema: "HIS",
                table: "Patient");

            migrationBuilder.DropColumn(
                name: "MotherLastName",
                schema: "HIS",
                table: "Patient");

            migrationBuilder.DropColumn(
                name: "GroupCategoryId",
                schema: "HIS",
                table: "MasterServiceSubCategory");

            migrationBuilder.DropColumn(
                name: "ServiceType",
                schema: "HIS",
                table: "MasterServiceGroupCategory");

            migrationBuilder.DropColumn(
                name: "InsuranceBoxId",
                schema: "HIS",
                table: "Insurer");

            migrationBuilder.DropColumn(
                name: "InsuranceCode",
                schema: "HIS",
                table: "Insurer");

            migrationBuilder.DropColumn(
                name: "DischargeType",
                schema: "HIS",
                table: "Admission");

            // For these three renames only the letter case of the Id suffix changes.
            migrationBuilder.RenameColumn(
                name: "RVUVersionId",
                schema: "HIS",
                table: "RVUVersions",
                newName: "RVUVersionID");

            migrationBuilder.RenameColumn(
                name: "SubCategoryId",
                schema: "HIS",
                table: "MasterServiceSubCategory",
                newName: "SubCategoryID");

            migrationBuilder.RenameColumn(
                name: "GroupCategoryId",
                schema: "HIS",
                table: "MasterServiceGroupCategory",
                newName: "GroupCategoryID");

            // The column and its index take the name InsurerHisotryId because the constraint added
            // last refers to the column by that name.
            migrationBuilder.RenameColumn(
                name: "InsurerHistoryId",
                schema: "HIS",
                table: "InsurerHistoryDetail",
                newName: "InsurerHisotryId");

            migrationBuilder.RenameIndex(
                name: "IX_InsurerHistoryDetail_InsurerHistoryId",
                schema: "HIS",
                table: "InsurerHistoryDetail",
                newName: "IX_InsurerHistoryDetail_InsurerHisotryId");

            // This constraint is added after the renames because it names the renamed column. With
            // Restrict, deleting an InsurerHistory row fails while detail rows still point to it.
            migrationBuilder.AddForeignKey(
                name: "FK_InsurerHistoryDetail_InsurerHistory_InsurerHisotryId",
                schema: "HIS",
                table: "InsurerHistoryDetail",
                column: "InsurerHisotryId",
                principalSchema: "HIS",
                principalTable: "InsurerHistory",
                principalColumn: "InsurerHistoryId",
                onDelete: ReferentialAction.Restrict);
        }
    }
}
