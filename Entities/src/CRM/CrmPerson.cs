/*
 * Links one CrmSMS message to one user recipient through a string UserId, with sent and delivered
 * flags and the delivery time as text. Unlike CrmCustomer, it stores no sub-location.
 */
using System.ComponentModel;
using Common;
using Entities.BaseEntities;
using Entities.HIS;
using Entities.IdentityEntities;
using Entities.LocationsEntities;

namespace Entities.CRM;
[Description("پیامک به همکاران")]
public class CrmPerson : BaseEntity
{
    public long Id { get; set; }
    
    public int CrmSMSId { get; set; }
    public CrmSMS? CrmSMS { get; set; }

    public string? UserId { get; set; }
    public User? User { get; set; }

    public bool IsSent { get; set; }
    public bool IsDelivered { get; set; }
    public string? DeliveryDateTime { get; set; }
}
