/*
 * Staging record of one doctor with personal, contact, banking and accounting fields plus push
 * metadata (PushDateTime, IpAddress, TraceId, ServerName). It derives from BaseEntity and
 * implements IPushTempDataEntity<int>, matching its int Id and int TraceId.
 */
using Entities.BaseEntities;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace Entities.SyncData;

public class TempDoctors : BaseEntity,IPushTempDataEntity<int>
{
    public int Id { get; set; }
    /// <summary>
    /// Display names supply Persian UI labels; they do not change the column name or the JSON name.
    /// </summary>
    [Display(Name = "نام")]
    public string FirstName { get; set; }
    [Display(Name = "نام خانوادگی")]
    public string LastName { get; set; }
    public string FatherName { get; set; }
    [Display(Name = "نظام پزشکی")]
    public int RegisterationNo { get; set; }
    public string NationalCode { get; set; }
    public int Gender { get; set; }
    public int EducationLevel { get; set; }

    public DateTime? BirthDate { get; set; }
    public string Address { get; set; }
    public string HomeTel { get; set; }
    public string TelNo1 { get; set; }

    /// <summary>
    /// Percentages are nullable doubles, so null and 0 stay distinct.
    /// </summary>
    public double? SharePercentage { get; set; }
    public double? InsurerPercentage { get; set; }
    public double? TaxPercentage { get; set; }
    public int? MoeenCode { get; set; }
    public int? TafzilCode { get; set; }
    public int? DoctorJobId { get; set; }
    public int? DoctorFieldId { get; set; }
    public string PhoneNumber { get; set; }
    public string AccountNo { get; set; }
    public string Sheba { get; set; }
    public string MatabNo { get; set; }
    public string Email { get; set; }
    public DateTime? LicenseValidityDate { get; set; }
    public int? BankId { get; set; }
    [Display(Name = "شناسه کاربری")]
    public string UserID { get; set; }
    public DateTime? PushDateTime { get; set; }
    public string IpAddress { get; set; }
    public int TraceId { get; set; }
    public string? ServerName { get; set; }
}
