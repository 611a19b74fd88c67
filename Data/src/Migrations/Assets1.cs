/*
 * Undoes the Assets1 migration by dropping seven tables from the Assets schema and then restoring
 * the IsActive column on AppUsers.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    public partial class Assets1 : Migration
    {
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Where one table references another by foreign key, the referencing table has to be
            // dropped first.
            migrationBuilder.DropTable("AssetsDocumentsDetails", "Assets");

            migrationBuilder.DropTable("AssetsDocuments", "Assets");

            migrationBuilder.DropTable("Goods", "Assets");

            migrationBuilder.DropTable("Shops", "Assets");

            migrationBuilder.DropTable("GoodsCategory", "Assets");

            migrationBuilder.DropTable("GoodsType", "Assets");

            migrationBuilder.DropTable("GoodsUnit", "Assets");

            // Puts IsActive back as a non-nullable bit in the UIS schema, with the SQL default
            // expression "1".
            migrationBuilder.AlterColumn<bool>("IsActive", "AppUsers", "bit", null, null, false, "UIS", false, null, "1", null, typeof(bool), "bit");
        }
    }
}
