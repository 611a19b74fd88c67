/*
 * Records a company by name and phone, along with its manager, salesman and accounting contact,
 * each paired with its own phone field. The DrugDoc documents that name the company are reachable
 * through DrugDocs.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Security.Principal;
using Common;
using Entities.BaseEntities;
using Entities.IdentityEntities;
using Entities.LocationsEntities;

namespace Entities.Drugstores;
[Description("شرکت های دارو و تجهیزات")]
public class DrugCompany : BaseEntity
{
    public int Id { get; set; }
    public string? Name { get; set; }
    public string? PhoneNumber { get; set; }

    public string? Manager { get; set; }
    public string? ManagerPhone { get; set; }

    public string? SaleMan { get; set; }
    public string? SaleManPhone { get; set; }

    public string? Accounting { get; set; }
    public string? AccountingPhone { get; set; }


    public ICollection<DrugDoc>? DrugDocs { get; set; }
}
