/*
 * Links one Insurer to one Locations row through nullable ids and carries that pair's web service
 * settings and flags. InsurerHistory and MasterServiceInsuranceContract rows hang from the
 * pairing.
 */
using Entities.BaseEntities;
using Entities.LocationsEntities;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Entities.HIS;

[Description("اختصاص بیمه به مراکز")]
public class InsurersLocations : BaseEntity
{
    [Key]
    public int Id { get; set; }
    /// <summary>
    /// The web service fields live on the pair, so one insurer can hold different values at each
    /// location.
    /// </summary>
    public string? WebServiceUserName { get; set; }
    public string? WebServicePassword { get; set; }
    public string? WebServiceEconomicCode { get; set; }
    public bool? WebServiceIsActive { get; set; }
    [Display(Name = "کد ارسال کننده")]
    public string? BankMelliSenderCode { get; set; }
    public bool? HasDiffrence { get; set; }
    public bool? MultiValue { get; set; }
    public bool? IsRegisteredOnline { get; set; }
    public int? LocationId { get; set; }
    public virtual Locations? Locations { get; set; }
    public int? InsurerId { get; set; }
    public virtual Insurer? Insurers { get; set; }
    public virtual ICollection<InsurerHistory> InsurerHistories { get; set; }
    public virtual ICollection<MasterServiceInsuranceContract> Contracts { get; set; }
}
