using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
namespace Data.Migrations {
    [DbContext(typeof(PortalDbContext))]
    [Migration("20231017135940_rmv_birthdate_fathername_mandatory")]
    public partial class rmv_birthdate_fathername_mandatory : Migration {
    }
}
