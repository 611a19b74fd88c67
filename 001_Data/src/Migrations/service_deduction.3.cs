using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
#nullable disable
namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20211222075400_service_deduction")]
    public partial class service_deduction : Migration
    {
    }
}
