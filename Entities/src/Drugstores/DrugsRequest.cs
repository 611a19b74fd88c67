/*
 * Records a request for drugs and supplies made for one admission at one location. It holds a
 * status, a request date, response and receive dates that may be null, and its DrugsRequestDetails
 * lines. Each line records the quantity requested and an optional response quantity.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Security.Principal;
using Common;
using Entities.BaseEntities;
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using Entities.HIS;
using Microsoft.EntityFrameworkCore;




namespace Entities.Drugstores;
[Description("درخواست دارو و لوازم")]
public class DrugsRequest : BaseEntity
{
    public long Id { get; set; }

    public long AdmissionId { get; set; }
    public Admission? Admission { get; set; }

    public DrugsRequestStatusType StatusType { get; set; }

    public int LocationId { get; set; }
    public Locations? Locations { get; set; }


    public DateTime RequestDate { get; set; }
    public DateTime? ResponseDate { get; set; }
    public DateTime? ReceiveDate { get; set; }

    public ICollection<DrugsRequestDetails>? DrugsRequestDetails { get; set; }
}
