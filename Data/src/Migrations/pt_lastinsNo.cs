/*
 * Declares an abstract EF Core migration bound to PortalDbContext under the timestamped Migration
 * attribute id.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20211118141910_pt_lastinsNo")]
    public abstract partial class pt_lastinsNo : Migration
    {
        /// <summary>
        /// Because the class is abstract, only a derived type can run this constructor.
        /// </summary>
        public pt_lastinsNo()
        {
        }
    }
}
