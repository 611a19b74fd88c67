using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210902142921_AdmissionAccountStatus")]
    public abstract partial class AdmissionAccountStatus : Migration
    {
    }
}
