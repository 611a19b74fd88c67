/*
 * Forms the header of a drug document. It holds the company, a document type and status, a number
 * and date, the location, and total buy and sale amounts alongside its DrugDocDetails lines. The
 * totals are stored values, and nothing in this class computes them from the lines.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Security.Principal;
using Common;
using Entities.BaseEntities;
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using Entities.HIS;

namespace Entities.Drugstores;

public class DrugDoc : BaseEntity
{
    public long Id { get; set; }

    public int DrugCompanyId { get; set; }
    public DrugCompany? DrugCompany { get; set; }

    public DrugDocType DrugDocType { get; set; }
    public string? No { get; set; }
    public DateTime DocDate { get; set; }

    public int LocationId { get; set; }
    public Locations? Locations { get; set; }

    public decimal TotalBuyAmount { get; set; }
    public decimal TotalSaleAmount { get; set; }

    public DrugDocStatusType DrugDocStatusType { get; set; }

    public ICollection<DrugDocDetails>? DrugDocDetails { get; set; }
}
