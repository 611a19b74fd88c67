/*
 * Holds one line of a Prescription: a MasterService item, the quantity prescribed, the quantity
 * given in response, a per-line status, and the ServiceEvent rows tied to the line. ResponseQty is
 * a plain decimal that defaults to 0, unlike the nullable one in DrugsRequestDetails.
 */
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Security.Principal;
using Common;
using Entities.BaseEntities;
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using Entities.HIS;
using Microsoft.EntityFrameworkCore;

namespace Entities.Drugstores;

public class PrescriptionDetail : BaseEntity
{
    public long Id { get; set; }

    public long PrescriptionId { get; set; }
    public Prescription? Prescription { get; set; }

    public long MasterServiceId { get; set; }
    public MasterService? MasterService { get; set; }

    public decimal Qty { get; set; }
    public decimal ResponseQty { get; set; }
    public DetailStatusType StatusType { get; set; }

    public ICollection<ServiceEvent>? ServiceEvents { get; set; }
}
