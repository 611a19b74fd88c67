using Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210422063358_deletefurtherinfo")]
    public partial class deletefurtherinfo : Migration
    {
    }
}
