/*
 * Top-level location kinds are numbered 0 to 3, with Head as the unset default; Ward stands apart
 * at 30, labelled O-O.
 */
using System.ComponentModel.DataAnnotations;

namespace Entities.LocationsEntities;

public enum BaseLocationType
{
    [Display(Name = "ستاد")]
    Head = 0,

    [Display(Name = "بیمارستانی")]
    Hospital = 1,

    [Display(Name = "درمانگاه")] 
    Infirmary = 2,

    [Display(Name = "ارتز و پروتز")]
    Ortez = 3 ,

    [Display(Name = "O-O")] 
    Ward = 30 
}
