/*
 * Ties a doctor field category to a service subcategory at a location. All three keys are
 * non-nullable, so each row needs all of them.
 */
using Entities.BaseEntities;
using Entities.LocationsEntities;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;

namespace Entities.HIS
{
    [Description("اختصاص خدمات و تخصص پزشک")]
    public class DoctorFieldService : BaseEntity
    {

        public int Id { get; set; }
        public int SubCategoryId { get; set; }
        public MasterServiceSubCategory MasterServiceSubCategory { get; set; }
        public int DoctorFieldId { get; set; }
        public DoctorFieldCategory DoctorFieldCategory { get; set; }
        public int LocationId { get; set; }
        public Locations Locations { get; set; }


    }
}
