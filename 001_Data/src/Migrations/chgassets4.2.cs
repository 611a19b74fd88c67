using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210509174230_chgassets4")]
    public partial class chgassets4 : Migration
    {
    }
}
