/*
 * Cookie settings: login, logout and access-denied paths, cookie name, lifetime, sliding
 * expiration, and a switch for keeping tickets in a distributed cache with SQL Server cache
 * options.
 */
using System;

namespace ViewModels.Settings
{
    public class CookieOptions
    {
        #region Public Properties

        public string AccessDeniedPath { get; set; }
        public string CookieName { get; set; }
        public TimeSpan ExpireTimeSpan { get; set; }
        public string LoginPath { get; set; }
        public string LogoutPath { get; set; }
        public bool SlidingExpiration { get; set; }
        public bool UseDistributedCacheTicketStore { get; set; }
        public DistributedSqlServerCacheOptions DistributedSqlServerCacheOptions { get; set; }

        #endregion
    }
}
