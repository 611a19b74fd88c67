using Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace Data.Migrations
{
    public partial class HosDisk1 : Migration
    {
#if REPEATED_MEMBER
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "HosDiskTemp");

            migrationBuilder.DropColumn(
                name: "MaxDayCanGetService",
                table: "Locations");
        }
#endif
    }
}
