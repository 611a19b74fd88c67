/*
 * None, the 0 default, or one of two countries, Saudi or Iraq.
 */
using System.ComponentModel.DataAnnotations;

namespace Entities.LocationsEntities;

public enum QuanoriaLocationType
{
    [Display(Name = "NoneQuanoria")]
    None  = 0,

    [Display(Name = "Saudi")]
    Saudi = 1,

    [Display(Name = "Iraq")]
    Iraq = 2
}
