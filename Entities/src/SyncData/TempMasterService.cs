/*
 * Staging record of one service definition. It carries NationalCode and UserCode, category ids,
 * several optional external code strings, and drug naming fields with an optional DrugForm. It
 * derives from BaseEntity and implements IPushTempDataEntity<long>, matching its long Id and
 * TraceId.
 */
using Entities.BaseEntities;
using Entities.Drugstores;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Entities.SyncData;

public class TempMasterService : BaseEntity, IPushTempDataEntity<long>
{
    public long Id { get; set; }
    public string NationalCode { get; set; }
    public string UserCode { get; set; }
    public string? ServiceName { get; set; }
    public string? DisplayServiceName { get; set; }
    public bool IsGlobal { get; set; }
    public int GroupCategoryId { get; set; }
    public int SubCategoryId { get; set; }
    public string? RasaServiceCode { get; set; }
    /// <summary>
    /// Nullable bool, so drug status may be true, false or unset; DrugForm is likewise nullable.
    /// </summary>
    public bool? IsDrug { get; set; }
    public bool? IsOpRole { get; set; }

    public string? BmiServiceCode { get; set; }
    public string? LoincCode { get; set; }
    public string? BehdashtCode { get; set; }

    public string? GenericCode { get; set; }
    public string? TitakCode { get; set; }
    public string? IranCode { get; set; }
    public string? PersianName { get; set; }
    public string? LatinName { get; set; }
    public string? AbstractName { get; set; }
    public DrugForm? DrugForm { get; set; }
    /// <summary>
    /// Non-virtual, unlike the same collection on TempAdmission, so a proxy subclass cannot
    /// override it.
    /// </summary>
    public ICollection<TempServiceEvents> TempServiceEvents { get; set; }
    public DateTime? PushDateTime { get; set; }

    public string? InsertBy { get; set; }
    public string? IpAddress { get; set; }
    public long TraceId { get; set; }
    public string? ServerName { get; set; }
    public string? IntegratedCode { get; set; }
}
