using System.ComponentModel.DataAnnotations;

namespace Entities.LocationsEntities;

/// <summary>
/// Toba is 0, so every unset provider field equals Toba.
/// </summary>
public enum SmsProvider
{
    [Display(Name = "طوبی")]
    Toba = 0,
    [Display(Name = "کاوه نگار")]
    Kavenegar = 1

}
