#pragma warning disable IDE1006

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations;

[DbContext(typeof(PortalDbContext))]
[Migration("20240613052446_presc1")]
public abstract partial class presc1 : Migration {
}
