/*
 * Records a prescription for one admission, with a status, an optional response time, and its
 * PrescriptionDetail lines. It links the requesting user through the PrescriptionRequestUser
 * navigation, next to its own InsertedBy string.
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
using Microsoft.EntityFrameworkCore;

namespace Entities.Drugstores;

public class Prescription : BaseEntity
{
    public long Id { get; set; }

    public long AdmissionId { get; set; }
    public Admission? Admission { get; set; }

    public PrescriptionStatusType PrescriptionStatusType { get; set; }

    public string? InsertedBy { get; set; }
    public User? PrescriptionRequestUser { get; set; }

    public DateTime? ResponseTime { get; set; }

    public ICollection<PrescriptionDetail>? PrescriptionDetails { get; set; }
}
