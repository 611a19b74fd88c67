/*
 * An Entity Framework Core context that receives its options and an HTTP context accessor through
 * the constructor; the accessor goes into a private field, while the public property of the same
 * type is separate and left for callers to set.
 */
using Data.Common;
using Entities;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;

namespace Data
{
    public class PortalDbContext : DbContext
    {
        #region REGION RNT_PROPS
        /// <summary>
        /// The constructor does not assign this, so it stays null until set.
        /// </summary>
        public IHttpContextAccessor HttpContextAccessorProp { get; set; }
        #endregion

        #region REGION CACHING_PROPS

        #endregion

        #region REGION RNT_ATTRIBUTES

        #endregion

        #region REGION CTOR
		private readonly IHttpContextAccessor _httpContextAccessor;
        public PortalDbContext(DbContextOptions<PortalDbContext> options, IHttpContextAccessor httpContextAccessor)
           : base(options)
        {
            // Kept readonly, so it can only be set here.
            _httpContextAccessor = httpContextAccessor;
        }
        #endregion

        #region REGION RNT_DBSETS

        #endregion

        #region REGION RNT_WIZARD_DBSETS

        #endregion

        #region REGION RNT_COMPILED_MODEL

        #endregion

        #region REGION RNT_ADDITIONAL_METHODS

        #endregion

        #region REGION RNT_PROCEDURE_OVERRIDES
        #endregion
    }
}
