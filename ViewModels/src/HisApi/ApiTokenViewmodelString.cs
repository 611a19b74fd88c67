/*
 * Wraps a security token as its serialized string, paired with an expiry set to one day after
 * local now; that expiry is independent of any lifetime stored in the token.
 */
using Microsoft.IdentityModel.Tokens;
using System;
using System.IdentityModel.Tokens.Jwt;

namespace ViewModels.HisApi
{
    public class ApiTokenViewmodelString
    {
        public string access_token { get; set; }
        public DateTime expire_date_time { get; set; }
        public ApiTokenViewmodelString(SecurityToken securityToken)
        {
            this.access_token = new JwtSecurityTokenHandler().WriteToken(securityToken);
            // Uses local time, not UTC, and ignores the token's own ValidTo.
            this.expire_date_time = DateTime.Now.AddDays(1);
        }
    }
}
