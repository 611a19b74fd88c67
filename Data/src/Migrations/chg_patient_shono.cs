/*
 * Adds two nullable columns, SHNo (int) and SHSeries (nvarchar(max)), to the HIS.Patient table,
 * and Down removes them again. Entity Framework Core runs Up when applying and Down when
 * reverting, and the id in the Migration attribute places it among the other migrations.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;

    [DbContext(typeof(PortalDbContext))]
    [Migration("20210519060005_chg_patient_shono")]
    public partial class chg_patient_shono : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Being nullable lets existing patient rows take null, so no default value is needed.
            migrationBuilder.AddColumn<int>(
                     name: "SHNo",
                     schema: "HIS",
                     table: "Patient",
                     type: "int",
                     nullable: true);
            migrationBuilder.AddColumn<string>(
                     name: "SHSeries",
                     schema: "HIS",
                     table: "Patient",
                     type: "nvarchar(max)",
                     nullable: true);
        }
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the columns discards any values already stored in them.
            migrationBuilder.DropColumn(
                  name: "SHNo",
                  schema: "HIS",
                  table: "Patient");
            migrationBuilder.DropColumn(
                  name: "SHSeries",
                  schema: "HIS",
                  table: "Patient");
        }
    }
}
