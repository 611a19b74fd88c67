/*
 * Bed states run from 0 to 3, with Empty as the unset default; Block sits apart at 10, leaving 4
 * to 9 unused.
 */
using System.ComponentModel.DataAnnotations;

namespace Entities.LocationsEntities;

public enum BedStatusType
{
    [Display(Name = "خالی")]
    Empty = 0,

    [Display(Name = "پر")]
    InUse = 1,

    [Display(Name = "ترخیص موقت")]
    TempDischarge = 2,

    [Display(Name = "در حال عمل")]
    OpRoomInUse = 3,

    [Display(Name = "بلوکه")]
    Block = 10,
}
