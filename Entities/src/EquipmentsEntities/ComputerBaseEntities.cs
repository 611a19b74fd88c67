/*
 * An empty subclass of BaseEntity, which ComputerEqipments derives from.
 */
using Entities.BaseEntities;

namespace Entities.EquipmentsEntities
{
    public class ComputerBaseEntities : BaseEntity
    {
    }
}
