using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20211120084204_admission_turnno")]
    public abstract partial class admission_turnno : Migration
    {
    }
}
