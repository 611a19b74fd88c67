using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Data;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210530113522_insurerdemands_add_insboxid")]
    public partial class insurerdemands_add_insboxid : Migration
    {
    }
}
