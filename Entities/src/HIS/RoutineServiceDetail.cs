/*
 * One line of a routine template: a required MasterService with a decimal quantity, plus an
 * optional second MasterService.
 */
namespace Entities.HIS
{
    using BaseEntities;

    public class RoutineServiceDetail:BaseEntity
    {
        public int Id { get; set; }
        public int RoutineServiceId { get; set; }
        public RoutineService RoutineService { get; set; }
       
        public long MasterServiceId { get; set; }
        public MasterService MasterService { get; set; }
        public decimal Qty { get; set; }
        /// <summary>
        /// Nullable, so a line with no related service keeps null here and in MasterServiceRelated.
        /// </summary>
        public long? MasterServiceRelatedId { get; set; }
        public MasterService MasterServiceRelated { get; set; }
    }
}
