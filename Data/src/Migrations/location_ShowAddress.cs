/*
 * Declares an EF Core migration class, tied to PortalDbContext and its migration id by the
 * attributes.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20220119112847_location_ShowAddress")]
    public abstract partial class location_ShowAddress : Migration
    {
        /// <summary>
        /// Empty; because the class is abstract, it only runs from derived types.
        /// </summary>
        public location_ShowAddress()
        {

        }

    }
}
