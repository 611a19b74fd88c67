/*
 * EF Core migration that adds two nullable bit columns, IsNotCoverdByInsurer1 and
 * IsNotCoverdByInsurer2, to HIS.ServiceEvent, and drops them again on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20220131081539_isNotCoveredService")]
    public partial class isNotCoveredService : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is nullable, rows that already exist get NULL and no default
            // value is needed.
            migrationBuilder.AddColumn<bool>(name: "IsNotCoverdByInsurer1", schema: "HIS", table: "ServiceEvent", type: "bit", nullable: true);

            migrationBuilder.AddColumn<bool>(name: "IsNotCoverdByInsurer2", schema: "HIS", table: "ServiceEvent", type: "bit", nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the columns on rollback discards any flags stored in them.
            migrationBuilder.DropColumn(name: "IsNotCoverdByInsurer1", schema: "HIS", table: "ServiceEvent");

            migrationBuilder.DropColumn(name: "IsNotCoverdByInsurer2", schema: "HIS", table: "ServiceEvent");
        }
    }
}
