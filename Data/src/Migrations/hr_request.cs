/*
 * Reverses an Entity Framework Core migration by dropping the HrRequest table from the HR schema
 * and the UserVisitedPageHistory table from the UIS schema.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    public abstract partial class hr_request : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Each drop names its schema, so only the table in that schema is removed.
            migrationBuilder.DropTable(
                name: "HrRequest",
                schema: "HR");

            migrationBuilder.DropTable(
                name: "UserVisitedPageHistory",
                schema: "UIS");
        }
    }
}
