/*
 * An update carries either internal data, the 0 default, or a new software version.
 */
using System.ComponentModel.DataAnnotations;

namespace Entities.LocationsEntities;

public enum VersionUpdateType
{
    [Display(Name = "داده های داخلی")]
    NewData = 0,

    [Display(Name = "بروزرسانی نرم افزار")]
    NewVersion = 1,
}
