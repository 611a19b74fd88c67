/*
 * Declares an abstract Entity Framework Core migration whose attributes bind it to PortalDbContext
 * and give it its migration id.
 */
using Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20230125082230_l1")]
    public abstract partial class l1 : Migration
    {
        /// <summary>
        /// Takes no arguments and does nothing, so a derived class can chain to it.
        /// </summary>
        public l1()
        {
        }
    }
}
