/*
 * Holds one doctor record as plain auto-properties: identity and registration numbers, contact
 * details, bank data and percentages, client and controller GUID strings, and audit fields. The
 * class has no logic, so no value is checked, defaulted or derived here. Gender, education level,
 * field, job and bank are stored as raw integers with no link to the types they point at.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Entities.SyncData
{
  public class BaseDoctors
  {
    public int Id { get; set; }

    public string FirstName { get; set; }

    public string LastName { get; set; }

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

    /// <summary>
    /// Non-nullable, so a record built without setting it holds DateTime.MinValue rather than null,
    /// unlike the update and delete dates below.
    /// </summary>
    public DateTime InsertDate { get; set; }

    public string UpdateBy { get; set; }

    public DateTime? UpdateDate { get; set; }

    public string DeleteBy { get; set; }

    public DateTime? DeleteDate { get; set; }

    public bool IsActive { get; set; }

    public string GuidClient { get; set; }

    public string GuidController { get; set; }

    public int? DoctorFieldId { get; set; }

    public int? DoctorJobId { get; set; }

    public DateTime? BirthDate { get; set; }

    public string FatherName { get; set; }

    public string AccountNo { get; set; }

    public int? BankId { get; set; }

    public string Email { get; set; }

    public double? InsurerPercentage { get; set; }

    public DateTime? LicenseValidityDate { get; set; }

    public string MatabNo { get; set; }

    public string Sheba { get; set; }

    public double? TaxPercentage { get; set; }

    /// <summary>
    /// Kept as a separate property beside InsertBy; this class does not copy one into the other.
    /// </summary>
    public string InsertedBy { get; set; }

    public string UpdatedBy { get; set; }

    public string InsertIpAddress { get; set; }

    public string UpdateIpAddress { get; set; }

    public int? MoeenCode { get; set; }

    public double? SharePercentage { get; set; }

    public int? TafzilCode { get; set; }
  }
}
