/*
 * Insurance fund with a Name and an integer Code. Insurer rows join it through a nullable
 * InsuranceBoxId, and InsuranceDemand rows collect under it as well.
 */
using Entities.BaseEntities;
using Entities.VELTEVEXDashboard;
using System.ComponentModel;

namespace Entities.HIS;

/// <summary>
/// تعریف صندوقهای بیمه
/// </summary>
[Description("تعریف صندوقهای بیمه")]
public class InsuranceBox : BaseEntity
{
    public int Id { get; set; }
    public string Name { get; set; }
    public int Code { get; set; }
    public ICollection<Insurer> Insurers { get; set; }
    public ICollection<InsuranceDemand> InsuranceDemands { get; set; }
}
