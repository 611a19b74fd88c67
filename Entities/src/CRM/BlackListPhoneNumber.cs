/*
 * Stores one blacklisted phone number per row under an int Id. The number itself is nullable.
 */
using System.ComponentModel;
using Common;
using Entities.BaseEntities;
using Entities.HIS;
using Entities.IdentityEntities;
using Entities.LocationsEntities;

namespace Entities.CRM;
[Description("لیست سیاه تماس")]
public class BlackListPhoneNumber : BaseEntity
{
    public int Id { get; set; }
    public string? PhoneNumber { get; set; }
}
