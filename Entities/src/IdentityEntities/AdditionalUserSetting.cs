/*
 * Extra per-user settings kept apart from User under their own string key and linked back by
 * UserId. Nullable percentages and codes use null for "not set", which is distinct from 0.
 */
using System.ComponentModel.DataAnnotations;
using Entities.BaseEntities;

namespace Entities.IdentityEntities;

public class AdditionalUserSetting:BaseEntity
{
    public string Id { get; set; }
    public string IhioUserName { get; set; }
    public string IhioPassword { get; set; }
    public bool IsOtp { get; set; }
    public string ReturnOtp { get; set; }
    public string UserId { get; set; }
    public User User { get; set; }
    public double? SharePercentage { get; set; }
    public double? InsurerPercentage { get; set; }
    public double? TaxPercentage { get; set; }
    public int? MoeenCode { get; set; }
    public int? TafzilCode { get; set; }
}
