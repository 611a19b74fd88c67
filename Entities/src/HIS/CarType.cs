/*
 * Lookup of vehicle types; Cars lists every car whose CarTypeId points here.
 */
using Entities.BaseEntities;
using System.Collections.Generic;
using System.ComponentModel;

namespace Entities.HIS
{
    /// <summary>
    /// تعریف نوع خودرو
    /// </summary>
    [Description(" تعریف نوع خودرو")]
    public class CarType : BaseEntity
    {
        public int Id { get; set; }
        public string? Name { get; set; }
        public ICollection<Car> Cars { get; set; }
    }
}
