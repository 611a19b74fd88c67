/*
 * Central doctor record that the other doctor entities hang from. It reaches DoctorJobCategory and
 * DoctorFieldCategory through nullable ids, and an optional Bank and User. LocationsDoctors rows
 * place it at locations, and DoctorDrugProfile lists belong to it. Admissions, operating
 * admissions and ServiceEventProvider rows collect under it. It implements IPupDataEntity and
 * ISyncEntity with int? as the type argument, and the closing PupDateTime to ClientName block
 * keeps its id values as int? to match.
 */
using Entities.BaseEntities;
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using Entities.Person;
using Entities.PublicEntities;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Entities.HIS;

[Description("پزشکان")]
public class Doctors : BaseEntity, IPupDataEntity<int?>, ISyncEntity<int?>
{
    [Key]
    public int Id { get; set; }
    [Display(Name = "نام")]
    public string? FirstName { get; set; }
    [Display(Name = "نام خانوادگی")]
    public string? LastName { get; set; }
    public string? FatherName { get; set; }
    [Display(Name = "نظام پزشکی")]
    public int RegisterationNo { get; set; }
    public string? NationalCode { get; set; }
    public GenderType Gender { get; set; }
    public DoctorsEducationLevels EducationLevel { get; set; }
    public DateTime? BirthDate { get; set; }
    public string? Address { get; set; }
    public string? HomeTel { get; set; }
    public string? TelNo1 { get; set; }
    /// <summary>
    /// These are the same three nullable percentages that DoctorContract holds, and nothing in
    /// either class ties the two sets together.
    /// </summary>
    public double? SharePercentage { get; set; }
    public double? InsurerPercentage { get; set; }
    public double? TaxPercentage { get; set; }
    public int? MoeenCode { get; set; }
    public int? TafzilCode { get; set; }
    /// <summary>
    /// Both category ids are int?, so a doctor may have no job group or no specialty, and then has
    /// no category row to load.
    /// </summary>
    public int? DoctorJobId { get; set; }
    [Display(Name = "گروه شغلی")]
    public DoctorJobCategory DoctorJobCategory { get; set; }
    public int? DoctorFieldId { get; set; }
    [Display(Name = "تخصص")]
    public DoctorFieldCategory DoctorFieldCategory { get; set; }
    public string? PhoneNumber { get; set; }
    public string? AccountNo { get; set; }
    public string? Sheba { get; set; }
    public string? MatabNo { get; set; }
    public string? Email { get; set; }
    public DateTime? LicenseValidityDate { get; set; }
    public int? BankId { get; set; }
    public Bank? Bank { get; set; }
    /// <summary>
    /// These are three separate Admission collections. Each stands for its own link from Admission
    /// to a doctor, so they are not interchangeable.
    /// </summary>
    public ICollection<Admission> Admissions { get; set; }
    public ICollection<Admission> AdmissionDoctors { get; set; }
    public ICollection<Admission> ReferralDoctors { get; set; }
    public ICollection<LocationsDoctors> LocationsDoctors { get; set; }
    [Display(Name = "شناسه کاربری")]
    public string? UserID { get; set; }
    public User? User { get; set; }
    public ICollection<ServiceEventProvider> ServiceEventProviders { get; set; }
    public ICollection<DoctorDrugProfile> DoctorDrugProfile { get; set; }
    /// <summary>
    /// The four OpAdmission collections are kept apart for the same reason as the Admission ones,
    /// one relationship per property.
    /// </summary>
    public ICollection<OpAdmission> OpAdmission { get; set; }
    public ICollection<OpAdmission> Standby1 { get; set; }
    public ICollection<OpAdmission> Standby2 { get; set; }
    public ICollection<OpAdmission> Assistant { get; set; }

    public DateTime? PupDateTime { get; set; }
    public DateTime? PushedDateTime { get; set; }
    public int? BaseTableTraceId { get; set; }
    public int? SyncId { get; set; }
    public string? ClientName { get; set; }
}
