/*
 * Entity Framework Core migration that adds a nullable int column MissionQty to table
 * HIS.AdmissionInfo in Up and removes it in Down, so a rollback undoes the change.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210922090102_A_missionQty")]
    public partial class A_missionQty : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable with a null default, so existing rows get null.
            migrationBuilder.AddColumn<int>("MissionQty", "AdmissionInfo", "int", nullable: true,schema: "HIS", defaultValue: null);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any values stored in it.
            migrationBuilder.DropColumn("MissionQty", "AdmissionInfo", schema: "HIS");
        }
    }
}
