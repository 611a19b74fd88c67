/*
 * Entity Framework Core migration on the Assets schema that moves the Goods-to-GoodsUnit foreign
 * key from the GoodsUnitId column to UnitID, and adds a nullable UserID on AssetsDocuments that
 * references UIS.AppUsers.Id. Up drops the old key, index and column, then adds the new column,
 * indexes and keys. Down undoes these steps in reverse dependency order.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210509174230_chgassets4")]
    public partial class chgassets4 : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The constraint, then the index, then the column must go in this order, because SQL
            // Server refuses to drop a column that a constraint or index still references.
            migrationBuilder.DropForeignKey(
                name: "FK_Goods_GoodsUnit_GoodsUnitId",
                schema: "Assets",
                table: "Goods");

            migrationBuilder.DropIndex(
                name: "IX_Goods_GoodsUnitId",
                schema: "Assets",
                table: "Goods");

            migrationBuilder.DropColumn(
                name: "GoodsUnitId",
                schema: "Assets",
                table: "Goods");

            // Nullable, so existing document rows get null and need no default; a length of 450
            // keeps the column within SQL Server's 900-byte index key limit.
            migrationBuilder.AddColumn<string>(
                name: "UserID",
                schema: "Assets",
                table: "AssetsDocuments",
                type: "nvarchar(450)",
                nullable: true);

            // No column is added here, so UnitID must already exist on Goods when this runs.
            migrationBuilder.CreateIndex(
                name: "IX_Goods_UnitID",
                schema: "Assets",
                table: "Goods",
                column: "UnitID");

            migrationBuilder.CreateIndex(
                name: "IX_AssetsDocuments_UserID",
                schema: "Assets",
                table: "AssetsDocuments",
                column: "UserID");

            // With Restrict, deleting an AppUsers row that any document still references fails
            // instead of cascading.
            migrationBuilder.AddForeignKey(
                name: "FK_AssetsDocuments_AppUsers_UserID",
                schema: "Assets",
                table: "AssetsDocuments",
                column: "UserID",
                principalSchema: "UIS",
                principalTable: "AppUsers",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            // This replaces the key dropped at the start of Up, pointing UnitID at the same
            // GoodsUnit.Id principal.
            migrationBuilder.AddForeignKey(
                name: "FK_Goods_GoodsUnit_UnitID",
                schema: "Assets",
                table: "Goods",
                column: "UnitID",
                principalSchema: "Assets",
                principalTable: "GoodsUnit",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Foreign keys go first, before the indexes and the UserID column they depend on.
            migrationBuilder.DropForeignKey(
                name: "FK_AssetsDocuments_AppUsers_UserID",
                schema: "Assets",
                table: "AssetsDocuments");

            migrationBuilder.DropForeignKey(
                name: "FK_Goods_GoodsUnit_UnitID",
                schema: "Assets",
                table: "Goods");

            migrationBuilder.DropIndex(
                name: "IX_Goods_UnitID",
                schema: "Assets",
                table: "Goods");

            migrationBuilder.DropIndex(
                name: "IX_AssetsDocuments_UserID",
                schema: "Assets",
                table: "AssetsDocuments");

            // Any user links stored in UserID are discarded here.
            migrationBuilder.DropColumn(
                name: "UserID",
                schema: "Assets",
                table: "AssetsDocuments");

            // Nullable so existing Goods rows get null; the values dropped by Up do not come back.
            migrationBuilder.AddColumn<int>(
                name: "GoodsUnitId",
                schema: "Assets",
                table: "Goods",
                type: "int",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_Goods_GoodsUnitId",
                schema: "Assets",
                table: "Goods",
                column: "GoodsUnitId");

            migrationBuilder.AddForeignKey(
                name: "FK_Goods_GoodsUnit_GoodsUnitId",
                schema: "Assets",
                table: "Goods",
                column: "GoodsUnitId",
                principalSchema: "Assets",
                principalTable: "GoodsUnit",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }
    }
}
