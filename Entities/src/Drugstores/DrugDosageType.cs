/*
 * Names a drug dosage type under an int Id and lists the ServiceEvent rows that use it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Security.Principal;
using Common;
using Entities.BaseEntities;
using Entities.IdentityEntities;
using Entities.HIS;

namespace Entities.Drugstores;
[Description("دوزهای دارویی")]
public class DrugDosageType : BaseEntity
{
    public int Id { get; set; }
    public string? Name { get; set; }

    public ICollection<ServiceEvent>? ServiceEvent { get; set; }
}
