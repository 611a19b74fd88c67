using Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20240709151815_updt_ms_integCode")]
    public abstract partial class updt_ms_integCode : Migration
    {
        public updt_ms_integCode()
        {
        }
    }
}
