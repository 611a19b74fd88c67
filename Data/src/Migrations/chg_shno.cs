/*
 * Entity Framework Core migration that adds a nullable BIT column ShNo to tBill when applied and
 * removes it when rolled back.
 */
#nullable disable

using Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210718083245_chg_shno")]
    public partial class chg_shno : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        protected override void Up(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            // Because the column is nullable, existing tBill rows need no default and hold NULL
            // until written.
            migrationBuilder.AddColumn<bool>(
                name: "ShNo",
                table: "tBill",
                type: "BIT",
                nullable: true);
        }

        protected override void Down(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            // Undoes Up, so any values stored in ShNo are lost.
            migrationBuilder.DropColumn(
                name: "ShNo",
                table: "tBill");
        }

        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // The target model snapshot records only this annotation, with no entity definitions.
            modelBuilder.HasAnnotation("ProductVersion", "3.1.16");
#pragma warning restore 612, 618
        }
    }
}
