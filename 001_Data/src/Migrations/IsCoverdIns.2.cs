using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations;

[DbContext(typeof(PortalDbContext))]
[Migration("20210817124817_IsCoverdIns")]
public partial class IsCoverdIns : Migration;
