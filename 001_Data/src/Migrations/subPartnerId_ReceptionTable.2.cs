using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PortalDbContext))]
    [Migration("20231216134651_subPartnerId_ReceptionTable")]
    public partial class subPartnerId_ReceptionTable : Migration
    {
    }
}
