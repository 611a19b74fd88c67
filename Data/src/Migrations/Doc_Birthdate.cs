using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210628054400_Doc_Birthdate")]
    public abstract partial class Doc_Birthdate : Migration
    {
    }
}
