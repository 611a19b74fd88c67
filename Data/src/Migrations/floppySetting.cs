/*
 * Rolls back a schema change by dropping the InsuranceFloppySetting table and the Patient table's
 * SHIssue column, both in the HIS schema.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.SqlServer.Metadata;

#nullable disable

namespace Data.Migrations
{
    public partial class floppySetting : Migration
    {
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Arguments are table name, then schema.
            migrationBuilder.DropTable("InsuranceFloppySetting", "HIS");

            // Arguments are column, table, then schema; the column's data is lost.
            migrationBuilder.DropColumn("SHIssue", "Patient", "HIS");
        }
    }
}
