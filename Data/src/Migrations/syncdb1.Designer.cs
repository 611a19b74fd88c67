using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace Data.Migrations;

[DbContext(typeof(PortalDbContext))]
[Migration("20240531092316_syncdb1")]
public abstract partial class syncdb1 : Migration
{
}
