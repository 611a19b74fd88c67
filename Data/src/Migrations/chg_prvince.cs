using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210624062442_chg_prvince")]
    public abstract partial class chg_prvince : Migration
    {
    }
}
