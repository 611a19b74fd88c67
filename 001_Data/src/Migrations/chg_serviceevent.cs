using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations;

[DbContext(typeof(PortalDbContext))]
[Migration("20210607101527_chg_serviceevent")]
public partial class chg_serviceevent : Migration {
}
