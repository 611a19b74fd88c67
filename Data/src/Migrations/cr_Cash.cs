/*
 * Declares an EF Core migration for PortalDbContext, ordered among migrations by its timestamped
 * id.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210530063109_cr_Cash")]
    public abstract partial class cr_Cash : Migration
    {
        /// <summary>
        /// Empty body; construction adds nothing beyond the base Migration setup.
        /// </summary>
        public cr_Cash() {
        }
    }
}
