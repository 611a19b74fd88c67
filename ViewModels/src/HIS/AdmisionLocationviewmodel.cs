/*
 * Carries one admission location for a view: its id and name, how billing is kept there, how
 * reception works there, and the insurers offered at it.
 */
using Entities.HIS;
using Entities.LocationsEntities;
using System.ComponentModel.DataAnnotations;
using ViewModels.HIS.HisAdmin;

namespace ViewModels.HIS;

public class AdmisionLocationviewmodel
{
    [Display(Name = "مکان مراجعه")]
    public int AdmissionLocationID { get; set; }

    [Display(Name = "مکان مراجعه")]
    public string LocationName { get; set; }
    [Display(Name = "وضعیت حساب")]
    public BillingType BillingType { get; set; }
    public LocationReceptionType LocationReceptionType { get; set; }
    public IEnumerable<InsurersViewModel> InsurersViewModels { get; set; }
}
