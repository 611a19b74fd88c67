using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20211028133951_chg_cpd1")]
    public partial class chg_cpd1 : Migration
    {
        /// <summary>
        /// Changes no schema, but EF Core still records this migration as applied.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }

#if REPEATED_MEMBER
        /// <summary>
        /// Nothing to undo; rolling back only drops its history entry.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
#endif
    }
}
