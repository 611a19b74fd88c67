/*
 * Declares an EF Core migration for PortalDbContext; the timestamped migration ID orders it among
 * the other migrations.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210620105611_add_location_isDental")]
    public abstract partial class add_location_isDental : Migration

    {
        /// <summary>
        /// Empty constructor that only a derived class can call, because this class is abstract.
        /// </summary>
        public add_location_isDental()
        {

        }
    }
}
