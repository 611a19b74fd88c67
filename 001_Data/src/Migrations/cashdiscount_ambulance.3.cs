using Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210707120627_cashdiscount_ambulance")]
    public partial class cashdiscount_ambulance : Migration
    {
    }
}
