/*
 * Flat record of one doctor, covering the personal, contact, banking and accounting fields of
 * TempDoctors plus audit columns, RowVersion, the two Guid strings and the sync fields
 * PupDateTime, PushedDateTime, SyncId and ClientName. Like AdmissionOnServer, it has no base class
 * or attributes.
 */
using System;

namespace Entities.SyncData;

public class DoctorsOnServer
{
    public int Id { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    /// <summary>
    /// Registration number as an int, the field TempAdmission uses to refer to doctors.
    /// </summary>
    public int RegisterationNo { get; set; }
    public string NationalCode { get; set; }
    public int Gender { get; set; }
    public int EducationLevel { get; set; }
    public string Address { get; set; }
    public string HomeTel { get; set; }
    public string TelNo1 { get; set; }
    public string UserID { get; set; }
    public string PhoneNumber { get; set; }
    public string Description { get; set; }
    public string InsertBy { get; set; }
    public DateTime InsertDate { get; set; }
    public string UpdateBy { get; set; }
    public DateTime? UpdateDate { get; set; }
    public string DeleteBy { get; set; }
    public DateTime? DeleteDate { get; set; }
    public bool IsActive { get; set; }
    public long RowVersion { get; set; }
    public string GuidClient { get; set; }
    public string GuidController { get; set; }
    public int? DoctorFieldId { get; set; }
    public int? DoctorJobId { get; set; }
    public DateTime? BirthDate { get; set; }
    public string FatherName { get; set; }
    public string AccountNo { get; set; }
    public int? BankId { get; set; }
    public string Email { get; set; }
    /// <summary>
    /// Percentages are double? here, while admission insurer percentages are int?. Null means unset
    /// rather than zero.
    /// </summary>
    public double? InsurerPercentage { get; set; }
    public DateTime? LicenseValidityDate { get; set; }
    public string MatabNo { get; set; }
    public string Sheba { get; set; }
    public double? TaxPercentage { get; set; }
    public string InsertedBy { get; set; }
    public string UpdatedBy { get; set; }
    public string InsertIpAddress { get; set; }
    public string UpdateIpAddress { get; set; }
    public int? MoeenCode { get; set; }
    public double? SharePercentage { get; set; }
    public int? TafzilCode { get; set; }
    /// <summary>
    /// int? here, while AdmissionOnServer uses long? for the same name.
    /// </summary>
    public int? BaseTableTraceId { get; set; }
    public DateTime? PupDateTime { get; set; }
    public DateTime? PushedDateTime { get; set; }
    /// <summary>
    /// SyncId and ClientName appear only on this record and not on TempDoctors.
    /// </summary>
    public int? SyncId { get; set; }
    public string ClientName { get; set; }
}
