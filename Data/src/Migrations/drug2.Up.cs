using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    public partial class drug2 : Migration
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
