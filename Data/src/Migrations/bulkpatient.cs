/*
 * Rolls back the bulkpatient migration on PortalDbContext by dropping the BulkPatients table.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210427084526_bulkpatient")]
    public abstract partial class bulkpatient : Migration
    {
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also discards every row stored in BulkPatients.
            migrationBuilder.DropTable(
                name: "BulkPatients");
        }
    }
}
