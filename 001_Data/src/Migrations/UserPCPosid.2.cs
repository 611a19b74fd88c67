using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration(("20210830082338_UserPCPosid"))]
    public partial class UserPCPosid : Migration
    {
    }
}
