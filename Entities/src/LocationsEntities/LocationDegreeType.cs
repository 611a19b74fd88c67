using System.ComponentModel.DataAnnotations;

namespace Entities.LocationsEntities;

/// <summary>
/// Illustrious is 0, so an unset degree reads as the top grade, not as missing.
/// </summary>
public enum LocationDegreeType
{
    [Display(Name = "ممتاز")]
    Illustrious =  0,

    [Display(Name = "درجه 1")]
    First =  1,

    [Display(Name = "درجه 2")]
    Second =  2,

    [Display(Name = "درجه 3")]
    Third =  3,
}
