using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20211021171621_pos_field_admission")]
    public partial class pos_field_admission : Migration
    {
    }
}
