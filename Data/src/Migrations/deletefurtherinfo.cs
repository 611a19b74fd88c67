/*
 * EF Core migration that removes further-information storage from the HIS schema by dropping the
 * AdmissionFurtherInfo table and the Admission FurtherInfoID column.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210422063358_deletefurtherinfo")]
    public partial class deletefurtherinfo : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Applying this deletes the table and every row in it.
            migrationBuilder.DropTable(
                name: "AdmissionFurtherInfo",
                schema: "HIS");

            // Any data in this column is lost as well.
            migrationBuilder.DropColumn(
                name: "FurtherInfoID",
                table: "Admission",
                schema: "HIS");
        }
    }
}
