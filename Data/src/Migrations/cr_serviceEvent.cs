using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;


namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210517090740_cr_serviceEvent")]
    public abstract partial class cr_serviceEvent : Migration
    {
    }
}
