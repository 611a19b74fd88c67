using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210507184459_chgAssets2")]
    public partial class chgAssets2 : Migration
    {
    }
}
