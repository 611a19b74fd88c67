/*
 * Session data for a user: parent location, user id and full name, an optional PcPosId, Ihio
 * credentials, an OTP flag, an Ihio session id and an optional expiry time.
 */
using System;

namespace ViewModels.Settings
{
    public class UserSessionServiceViewmodel
    {
        public int ParentLocationId { get; set; }

        public string ParentLocationName { get; set; }

        public string UserId { get; set; }

        public string FullName { get; set; }

        public int? PcPosId { get; set; }

        public string IhioUserName { get; set; }

        public string IhioPassword { get; set; }

        public bool IsOtp { get; set; }
        
        public string IhioSessionId { get; set; }

        public DateTime? IhioExpiration { get; set; }
    }
}
