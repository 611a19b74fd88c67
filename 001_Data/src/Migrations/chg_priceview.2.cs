using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210809073727_chg_priceview")]
    public partial class chg_priceview : Migration
    {
    }
}
