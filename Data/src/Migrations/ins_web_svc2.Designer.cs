using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PortalDbContext))]
    [Migration("20211204110526_ins_web_svc2")]
    public partial class ins_web_svc2 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {

        }

#if REPEATED_MEMBER
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {

        }
#endif
    }
}
