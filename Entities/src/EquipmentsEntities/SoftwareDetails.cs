/*
 * Records installed software by SoftwareID, with the OS name and type as optional text and an
 * optional install date.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Entities.EquipmentsEntities
{
    public class SoftwareDetails
    {
        public int SoftwareID { get; set; }
        public string? OsName { get; set; }
        public string? OsType { get; set; }
        public DateTime? InstallDate { get; set; }
    }
}
