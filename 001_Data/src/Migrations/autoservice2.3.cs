using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.SqlServer.Metadata.Internal;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20230610081655_auto_service2")]
    public partial class autoservice2 : Migration
    {
    }
}
