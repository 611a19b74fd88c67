using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    public partial class func_admissiontype : Migration
    {
#if REPEATED_MEMBER
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder) {}
#endif

#if REPEATED_MEMBER
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder) {}
#endif
    }
}
