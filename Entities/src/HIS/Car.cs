/*
 * Defines a vehicle with a plaque, a required car type and a location. It lists the users assigned
 * as drivers through CarDriver and the admission records that used it.
 */
using Entities.BaseEntities;
using Entities.LocationsEntities;
using System.Collections.Generic;
using System.ComponentModel;

namespace Entities.HIS
{

    [Description(" تعریف خودرو")]
    public class Car : BaseEntity
    {
        public int Id { get; set; }
        public string? Name { get; set; }
        public string Plaque { get; set; }
        public int CarTypeId { get; set; }
        public CarType CarType { get; set; }
        public int LocationId { get; set; }
        public Locations Locations { get; set; }
        public ICollection<CarDriver> CarDrivers { get; set; }
        public ICollection<AdmissionInformations> AdmissionInformations { get; set; }
    }
}
