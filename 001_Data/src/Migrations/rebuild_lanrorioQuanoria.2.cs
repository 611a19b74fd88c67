using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PortalDbContext))]
    [Migration("20240806043212_rebuild_lanrorioQuanoria")]
    public partial class rebuild_lanrorioQuanoria : Migration
    {
    }
}
