/*
 * Rolls back an Entity Framework Core migration by removing the ProviderFieldService table from
 * the HIS schema.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    public partial class provider_fieldservice : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also discards every row stored in it.
            migrationBuilder.DropTable(
                name: "ProviderFieldService",
                schema: "HIS");
        }
    }
}
