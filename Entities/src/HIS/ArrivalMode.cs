/*
 * Lookup of arrival modes with a name and a Sepas code, referenced by Admission.ArrivalModeId.
 */
using Entities.BaseEntities;
using System.Collections.Generic;

namespace Entities.HIS
{
    public class ArrivalMode : BaseEntity
    {
        public int Id { get; set; }
        public string ArrivalModeName { get; set; }
        public string ArrivalSepasCode { get; set; }
        public ICollection<Admission> Admissions { get; set; }


    }
}
