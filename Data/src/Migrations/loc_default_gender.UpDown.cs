/*
 * EF Core migration that sets Gender to 1 on the Location rows with abbreviation RS or PONR; Down
 * is empty, so rolling back keeps those values.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PortalDbContext))]
    [Migration("20240817135145_loc_default_gender")]
    public partial class loc_default_gender : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Raw T-SQL runs as written. If no row has this abbreviation, it updates nothing and
            // does not fail.
            migrationBuilder.Sql("UPDATE  [dbo].[Location] SET [Location].[Gender] = 1 WHERE [Location].[Abbreviation] = 'RS'");
            migrationBuilder.Sql("UPDATE  [dbo].[Location] SET [Location].[Gender] = 1 WHERE [Location].[Abbreviation] = 'PONR'");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }
}
