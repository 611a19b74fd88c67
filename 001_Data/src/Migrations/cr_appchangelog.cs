using Microsoft.EntityFrameworkCore.Migrations;
using Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;

#nullable disable

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210710091108_cr_appchangelog")]
    public partial class cr_appchangelog : Migration
    {
    }
}
