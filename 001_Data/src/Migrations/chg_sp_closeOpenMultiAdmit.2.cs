using Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20221231140955_chg_sp_closeOpenMultiAdmit")]
    public partial class chg_sp_closeOpenMultiAdmit : Migration
    {
    }
}
