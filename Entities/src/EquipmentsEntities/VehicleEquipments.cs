/*
 * Declares VehicleEquipments as an empty internal class, visible only inside this assembly.
 */
using System.ComponentModel.DataAnnotations;

namespace Entities.EquipmentsEntities
{
    class VehicleEquipments
    {
    }
}
