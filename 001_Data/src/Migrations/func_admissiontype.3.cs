using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PortalDbContext))]
    [Migration("20240519183627_func_admissiontype")]
    public partial class func_admissiontype : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder) {}

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder) {}
    }
}
