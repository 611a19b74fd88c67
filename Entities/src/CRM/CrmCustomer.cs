/*
 * Links one CrmSMS message to one patient recipient. It also records the sub-location id and flags
 * for whether the message was sent and delivered. The delivery time is kept as text rather than as
 * a DateTime.
 */
using System.ComponentModel;
using Common;
using Entities.BaseEntities;
using Entities.HIS;
using Entities.IdentityEntities;
using Entities.LocationsEntities;

namespace Entities.CRM;
[Description("پیامک به مراجعین")]
public class CrmCustomer : BaseEntity
{
    public long Id { get; set; }

    public int CrmSMSId { get; set; }
    public CrmSMS? CrmSMS { get; set; }

    public int PatientId { get; set; }
    public Patient? Patient { get; set; }
    
    public int SubLocationId { get; set; }

    public bool IsSent { get; set; }
    public bool IsDelivered { get; set; }
    public string? DeliveryDateTime { get; set; }

}
