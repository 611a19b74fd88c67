namespace Data.Migrations
{
    using Data;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;

    [DbContext(typeof(PortalDbContext))]
    [Migration("20240219072951_ins_isRegisterOnline")]
    public partial class ins_isRegisterOnline : Migration
    {



    }
}
