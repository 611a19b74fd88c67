/*
 * A ward's role in a request: none by default, the one asking, or the one carrying it out.
 */
using System.ComponentModel.DataAnnotations;

namespace Entities.LocationsEntities;

public enum WardRequestType
{
    [Display(Name = "هیچکدام")]
    None = 0,
    [Display(Name = "درخواست کننده")]
    Demander = 1,
    [Display(Name = "انجام کننده")]
    Recepter = 2,
}
