/*
 * Adds a nullable bit column, HasNeedNextVisit, to the HIS.AdmissionInfo table for
 * PortalDbContext, and removes it on rollback; the timestamped Migration identifier sets its order
 * among migrations.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210511032105_admissioninfo2")]
    public partial class admissioninfo2 : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Being nullable, existing rows receive NULL, so no default value is needed.
            migrationBuilder.AddColumn<bool>(
            name: "HasNeedNextVisit",
            schema: "HIS",
            table: "AdmissionInfo",
            type: "bit",
            nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards any values stored in this column.
            migrationBuilder.DropColumn(
            name: "HasNeedNextVisit",
            schema: "HIS",
            table: "AdmissionInfo");
        }
    }
}
