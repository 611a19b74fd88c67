using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20240421070347_chg_ReceptionTable_LeftJoinProvider1")]
    public partial class chg_ReceptionTable_LeftJoinProvider1 : Migration
    {
    }
}
