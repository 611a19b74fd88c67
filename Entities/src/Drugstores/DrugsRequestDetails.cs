/*
 * Holds one line of a DrugsRequest, naming a MasterService item and the quantity requested.
 * ResponseQty is nullable, so a line with no answered quantity is distinct from an answer of zero.
 */
using System.Net.NetworkInformation;
using System.Security.Principal;
using Common;
using Entities.BaseEntities;
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using Entities.HIS;
using Microsoft.EntityFrameworkCore;


namespace Entities.Drugstores;

public class DrugsRequestDetails : BaseEntity
{
    public long Id { get; set; }

    public long DrugsRequestId { get; set; }
    public DrugsRequest? DrugsRequest { get; set; }

    public long MasterServiceId { get; set; }
    public MasterService? MasterService { get; set; }

    public decimal RequestQty { get; set; }
    public decimal? ResponseQty { get; set; }
 
}
