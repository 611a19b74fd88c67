using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210503053858_chgCollectPatiant1")]
    public abstract partial class chgCollectPatiant1 : Migration
    {
    }
}
