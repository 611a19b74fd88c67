using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations;

[DbContext(typeof(PortalDbContext))]
[Migration("20210624075957_chg_prvince2")]
public partial class chg_prvince2 : Migration
{
}
