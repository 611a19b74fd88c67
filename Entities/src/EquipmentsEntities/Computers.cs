/*
 * Device kinds, starting at 1 with no zero member, and computer usage categories, where All = 0 is
 * also the value of an unset usage field.
 */
using Entities.BaseEntities;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Entities.EquipmentsEntities
{
    public enum DeviceType
    {
        PC = 1,
        Laptop = 2,
        Server = 3,
        AllInOne = 4,
        Switch = 5,
        Modem = 6,
        Tablet = 7,
    }
    public enum ComputersUsageType
    {
        All = 0,
        Automation = 1,
        HIS = 2,
        Internet = 3,
    }
}
