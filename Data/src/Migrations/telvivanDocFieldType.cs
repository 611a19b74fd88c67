using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20231112054611_telvivanDocFieldType")]
    public abstract partial class telvivanDocFieldType : Migration
    {
    }
}
