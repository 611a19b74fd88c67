/*
 * Declares HardWareDetails as a public class with no members.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Entities.EquipmentsEntities
{
    public class HardWareDetails
    {
    }
}
