/*
 * Ward kinds numbered from one, each with a Persian display name.
 */
using System.ComponentModel.DataAnnotations;

namespace Entities.LocationsEntities
{
    public enum WardType
    {
        [Display(Name = "عمومی")]
        General = 1,
        [Display(Name = "ویژه")]
        IntensiveCare = 2,
        [Display(Name = "اورژانس")]
        Emergency = 3
    }
}
