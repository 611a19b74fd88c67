/*
 * Describes a computer device by DeviceID, a device type and an IsSeald flag, and it inherits
 * every BaseEntity column through ComputerBaseEntities.
 */
using System.ComponentModel.DataAnnotations;
using System.Security.Cryptography;
using Entities.BaseEntities;

namespace Entities.EquipmentsEntities
{
    public class ComputerEqipments : ComputerBaseEntities
    {
        public int DeviceID { get; set; }
        public DeviceType DeviceTypes { get; set; }
        public bool IsSeald { get; set; } 
    }
}
