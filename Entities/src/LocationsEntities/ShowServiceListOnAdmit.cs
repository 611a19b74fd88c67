using System.ComponentModel.DataAnnotations;

namespace Entities.LocationsEntities;

/// <summary>
/// Ranges narrow as the value rises: 1 is this year, 2 is this month, 3 is today. 0 is labelled
/// empty. 4 is a clinic's unified service list; 5 is the last two weeks.
/// </summary>
public enum ShowServiceListOnAdmit
{
 
    [Display(Name = "خالی")]
    Empty=0,

    [Display(Name = "سال جاری")]
    ThisYear=1,

    [Display(Name = "ماه جاری")]
    ThisMounth = 2,

    [Display(Name = "امروز")]
    Today = 3,

    [Display(Name = "خدمات یکپارچه درمانگاه")]
    ClinicUnifyService = 4,

    [Display(Name = "دو هفته گذشته")]
    LastWeek = 5

}
