/*
 * Holds one line of a DrugDoc: a quantity of a MasterService item with buy and sale prices. The
 * optional manufacture and expiry dates are each kept twice, as a DateTime and as text in the
 * Persian-prefixed field.
 */
using System;
using System.Net.NetworkInformation;
using System.Security.Principal;
using Common;
using Entities.BaseEntities;
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using Entities.HIS;

namespace Entities.Drugstores;

public class DrugDocDetails : BaseEntity
{
    public long Id { get; set; }

    public long DrugDocId { get; set; }
    public DrugDoc? DrugDoc { get; set; }

    public long MasterServiceId { get; set; }
    public MasterService? MasterService { get; set; }

    public decimal Qty { get; set; }
    public decimal BuyPrice { get; set; }
    public decimal SalePrice { get; set; }

    public DateTime? ManufactureDate { get; set; }
    public string? PersianManufactureDate { get; set; }

    public DateTime? ExpireDate { get; set; }
    public string? PersianExpireDate { get; set; }
}
