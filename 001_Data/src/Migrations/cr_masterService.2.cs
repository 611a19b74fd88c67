using Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210515081408_cr_masterService")]
    public partial class cr_masterService : Migration
    {
    }
}
