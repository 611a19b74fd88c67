/*
 * Groups InsuranceFloppySetting rows in a nullable collection and declares no Id.
 */
using Entities.BaseEntities;

namespace Entities.HIS;

public class FloppyServiceList : BaseEntity
{
    public ICollection<InsuranceFloppySetting>? InsuranceFloppies { get; set; }
}
