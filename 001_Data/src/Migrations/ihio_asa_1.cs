using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations;

[DbContext(typeof(PortalDbContext))]
[Migration("20231115082243_ihio_asa_1")]
public partial class ihio_asa_1 : Migration
{
}
