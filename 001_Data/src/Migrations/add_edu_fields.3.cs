using Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20211019091430_add_edu_fields")]
    public partial class add_edu_fields : Migration
    {
    }
}
