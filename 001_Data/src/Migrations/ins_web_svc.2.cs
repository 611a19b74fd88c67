using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Data.Migrations;

[DbContext(typeof(PortalDbContext))]
[Migration("20211201142304_ins_web_svc")]
public partial class ins_web_svc : Migration
{
}
