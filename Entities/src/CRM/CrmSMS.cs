/*
 * Describes one SMS message: a title of up to 300 characters, content of up to 1000, a send date,
 * an optional from-and-to date range, a location, and sub-location names joined in one string. It
 * also holds a contact type and a status type. Recipients are split into patient rows
 * (CrmCustomers) and user rows (CrmPerson), and each row points back by CrmSMSId.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Common;
using Entities.BaseEntities;
using Entities.HIS;
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using Microsoft.EntityFrameworkCore.Query.Internal;

namespace Entities.CRM;
[Description("سیستم پیامک")]
public class CrmSMS : BaseEntity
{
    public int Id { get; set; }
    
    [MaxLength(300)]
    public string? Title { get; set; }
    
    [MaxLength(1000)]
    public string? Content { get; set; }
    
    public DateTime? SendDate { get; set; }
    public DateTime? FromDate { get; set; }
    public DateTime? ToDate { get; set; }

    public int LocationId { get; set; }
    public Locations? Locations { get; set; }

    public string? SubLocationsName { get; set; }

    public CrmSMSContactType ContactType { get; set; }

    public CrmStatusType StatusType { get; set; }
    public ICollection<CrmCustomer>? CrmCustomers { get; set; }
    public ICollection<CrmPerson>? CrmPerson { get; set; }
}
