/*
 * Named insurer history tied to one Insurer and one InsurersLocations row. It owns dated
 * InsurerHistoryDetail periods and MasterServiceInsuranceContract rows.
 */
using Entities.BaseEntities;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Entities.HIS;

[Description("تاریخچه بیمه")]
public class InsurerHistory : BaseEntity
{
    /// <summary>
    /// InsurerHistoryDetails and Contracts stay null here until something assigns them.
    /// </summary>
    public InsurerHistory()
    {

    }
    /// <summary>
    /// Only InsurerHistoryDetails is set, holding the caller's collection reference. Contracts and
    /// every scalar keep their defaults.
    /// </summary>
    public InsurerHistory(ICollection<InsurerHistoryDetail> insurerHistoryDetails)
    {
        this.InsurerHistoryDetails = insurerHistoryDetails;
    }
    [Key]
    public int Id { get; set; }
    public string HistoryName { get; set; }
    [Display(Name = "ش. بیمه")]
    public int InsurerId { get; set; }
    public Insurer Insurers { get; set; }
    public int InsurersLocationsId { get; set; }
    public InsurersLocations? InsurersLocations { get; set; }
    public ICollection<InsurerHistoryDetail> InsurerHistoryDetails { get; set; }
    public ICollection<MasterServiceInsuranceContract> Contracts { get; set; }
}
