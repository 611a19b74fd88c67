/*
 * Adds a nullable AssetsCode column to the Assets.Goods table when applied, and removes it on
 * rollback.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210507193729_chgAssets3")]
    public partial class chgAssets3 : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable and has no default, so existing Goods rows simply get null.
            migrationBuilder.AddColumn<string>(
                name: "AssetsCode",
                table: "Goods",
                type: "nvarchar(50)",
                maxLength: 50,
                schema: "Assets",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any codes stored in it, and rolling back cannot restore
            // them.
            migrationBuilder.DropColumn(
                name: "AssetsCode",
                table: "Goods",
                schema: "Assets");
        }
    }
}
