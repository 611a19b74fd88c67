using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210808095958_Chg_Admission_View")]
    public partial class Chg_Admission_View : Migration
    {
    }
}
