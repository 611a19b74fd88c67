/*
 * Undoes this migration by removing the ServiceEventWebServiceMessage table from the HIS schema.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    public abstract partial class ServiceEventWebServiceMessage_1 : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also discards every row stored in it.
            migrationBuilder.DropTable(
                name: "ServiceEventWebServiceMessage",
                schema: "HIS");
        }
    }
}
