using Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210502055403_CollectPatients")]
    public abstract partial class CollectPatients : Migration
    {
        public CollectPatients()
        {
        }
    }
}
