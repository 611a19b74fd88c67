using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Data;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210808073217_Army_Floppy_Field1")]
    public abstract partial class Army_Floppy_Field1 : Migration
    {
    }
}
