/*
 * Named group collecting Insurer rows through their nullable InsuranceGroupId.
 */
using Entities.BaseEntities;

namespace Entities.HIS;

public class InsuranceGroup : BaseEntity
{
    public int Id { get; set; }
    public string GroupName { get; set; }
    public ICollection<Insurer> Insurers { get; set; }
}
