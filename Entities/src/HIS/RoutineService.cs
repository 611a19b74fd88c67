/*
 * A titled, coded template of services tied to one location; its RoutineServiceDetail rows list
 * the services it contains.
 */
namespace Entities.HIS
{
    using System.ComponentModel;
    using BaseEntities;
    using Locations = LocationsEntities.Locations;

    /// <summary>
    /// خدمات روتین / الگو
    /// </summary>
    [Description("خدمات روتین / الگو")]
    public class RoutineService : BaseEntity
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Code { get; set; }
        public int LocationId { get; set; }
        public Locations Locations { get; set; }
        /// <summary>
        /// Template lines, each with a MasterService and quantity.
        /// </summary>
        public ICollection<RoutineServiceDetail> RoutineServiceDetail { get; set; }

    }
}
