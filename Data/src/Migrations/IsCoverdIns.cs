/*
 * An Entity Framework Core migration for PortalDbContext: Up adds a nullable bit column
 * IsInsurerCovered to HIS.MasterServiceInsuranceContract, and Down removes it.
 */
namespace Data.Migrations
{
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;

    [DbContext(typeof(PortalDbContext))]
    [Migration("20210817124817_IsCoverdIns")]
    public partial class IsCoverdIns : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Being nullable, the column needs no default value, so existing rows get NULL.
            migrationBuilder.AddColumn<bool>(
                name: "IsInsurerCovered",
                schema: "HIS",
                table: "MasterServiceInsuranceContract",
                type: "bit",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Any values stored in the column are lost when it is dropped.
            migrationBuilder.DropColumn(
                name: "IsInsurerCovered",
                schema: "HIS",
                table: "MasterServiceInsuranceContract");
        }
    }
}
