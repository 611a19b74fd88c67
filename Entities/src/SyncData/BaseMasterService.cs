/*
 * Holds one service definition as plain auto-properties: names in several forms, category ids, a
 * set of external code strings and audit fields. Its key is a long, unlike the int keys of the
 * doctor and patient classes beside it. No value is checked or derived here.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
namespace Entities.SyncData
{
  public class BaseMasterService
  {
    public long Id { get; set; }

    public string NationalCode { get; set; }

    public string UserCode { get; set; }

    public string ServiceName { get; set; }

    public string DisplayServiceName { get; set; }

    /// <summary>
    /// Non-nullable bool, so an unset record reads as false, while IsDrug and IsOpRole below are
    /// nullable and can hold null.
    /// </summary>
    public bool IsGlobal { get; set; }

    public int GroupCategoryId { get; set; }

    public int SubCategoryId { get; set; }

    public string Description { get; set; }

    public string InsertBy { get; set; }

    public DateTime InsertDate { get; set; }

    public string UpdateBy { get; set; }

    public DateTime? UpdateDate { get; set; }

    public string DeleteBy { get; set; }

    public DateTime? DeleteDate { get; set; }

    public bool IsActive { get; set; }

    public string GuidClient { get; set; }

    public string GuidController { get; set; }

    public string InsertedBy { get; set; }

    public string UpdatedBy { get; set; }

    public string RasaServiceCode { get; set; }

    public string InsertIpAddress { get; set; }

    public string UpdateIpAddress { get; set; }

    public bool? IsDrug { get; set; }

    public bool? IsOpRole { get; set; }

    public string BmiServiceCode { get; set; }

    public string AbstractName { get; set; }

    public string BehdashtCode { get; set; }

    public string LatinName { get; set; }

    public string LoincCode { get; set; }

    public string PersianName { get; set; }

    public string GenericCode { get; set; }

    public string IranCode { get; set; }

    public string TitakCode { get; set; }

    /// <summary>
    /// Stored as a raw nullable int, with no enum or lookup attached in this class.
    /// </summary>
    public int? DrugForm { get; set; }

    public string IntegratedCode { get; set; }
  }
}
