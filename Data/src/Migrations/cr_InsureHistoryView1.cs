using Microsoft.EntityFrameworkCore.Infrastructure;

namespace Data.Migrations
{
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Migrations;

    [DbContext(typeof(PortalDbContext))]
    [Migration("20210521192449_cr_InsureHistoryView1")]
    public abstract partial class cr_InsureHistoryView1 : Migration
    {
    }
}
