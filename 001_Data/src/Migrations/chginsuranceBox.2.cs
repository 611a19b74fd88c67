using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;


namespace Data.Migrations;

/// <inheritdoc />
[DbContext(typeof(PortalDbContext))]
[Migration("20230214050639_chg_insuranceBox")]
public partial class chginsuranceBox : Migration
{
}
