/*
 * Three sub-location kinds, at 10, 20 and 30; an unset field's 0 names none of them.
 */
using System.ComponentModel.DataAnnotations;

namespace Entities.LocationsEntities;

public enum SubLocationType
{
    [Display(Name = "کلینیک")]
    Clinic = 10,

    [Display(Name = "پاراکلینیک")]
    ParaClinic = 20,

    [Display(Name = "بخش بستری")]
    Bedrid = 30,

 }
