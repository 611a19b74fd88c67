/*
 * Applies an EF Core migration that removes eleven tables from the "News" schema.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20240127094041_remove-veltevexWeb")]
    public partial class removemtdWeb : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // In each call the first argument is the table and the second its schema. If any
            // earlier table has a foreign key to Category, Tag or News, dropping it first is
            // required, because a referenced table cannot be dropped.
            migrationBuilder.DropTable("Bookmark","News");
            migrationBuilder.DropTable("Comment","News");
            migrationBuilder.DropTable("Like","News");
            migrationBuilder.DropTable("NewsCategory","News");
            migrationBuilder.DropTable("Newsletter","News");
            migrationBuilder.DropTable("NewsTag","News");
            migrationBuilder.DropTable("Video","News");
            migrationBuilder.DropTable("Visit","News");
            migrationBuilder.DropTable("Category","News");
            migrationBuilder.DropTable("Tag","News");
            // News is dropped last, after every other table in its schema.
            migrationBuilder.DropTable("News","News");
        }
    }
}
