using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210726030844_add-turn")]
    public abstract partial class addturn : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
