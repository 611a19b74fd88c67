/*
 * Flat record of a patient's demographics, insurance, disability, last admission and status flags,
 * with no behavior. Apart from the two MaxLength limits it has no validation or JSON naming, so it
 * serializes under its property names.
 */
using System.ComponentModel.DataAnnotations;

namespace ViewModels.HIS;

public class PatientInfo
{
    public int PatientId { get; set; }
    public bool IsSyncDataFromDb { get; set; }
    public string NationalCode { get; set; }
    public string FullName { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string RecordNoDisable { get; set; }
    public string RecordNo { get; set; }
    public int InsurerID1 { get; set; }
    public int InsurerID2 { get; set; }
    public string PersianBirthDate { get; set; }
    public string FatherName { get; set; }
    public string Address { get; set; }
    public string PhoneNumber { get; set; }
    public string HomeTel { get; set; }
    public string TelNo1 { get; set; }
    /// <summary>
    /// Coded fields such as marital status, gender and education are plain ints, not enums, so any
    /// value is accepted.
    /// </summary>
    public int MaritalStatus { get; set; }
    public int Cult { get; set; }
    public int Gender { get; set; }
    public int EducationLevel { get; set; }
    public int PersonJob { get; set; }
    public bool IsIsargar { get; set; }
    public int AmputationLevelId { get; set; }
    public string JanbazCode { get; set; }
    /// <summary>
    /// Nullable ints let an unknown percentage or office be told apart from 0.
    /// </summary>
    public int? JanbazPercent { get; set; }
    public int? LastJanbazOfficeId { get; set; }
    public bool IsDifficultDisease { get; set; }
    public int FamilyRelationId { get; set; }
    /// <summary>
    /// Nullable, so a missing last admission is distinct from id 0; its visit date is a
    /// preformatted string.
    /// </summary>
    public long? LastAdmissionId { get; set; }
    public string LastAdmissionVisitDate { get; set; }
    public string LastDoctorVisited { get; set; }
    public int? ProvinceId { get; set; }
    public int? CityId { get; set; }
    public string LastInsuranceNo1 { get; set; }
    public string LastInsuranceSerialNo1 { get; set; }
    public string LastInsuranceNo2 { get; set; }
    public string LastInsuranceSerialNo2 { get; set; }
    public bool IsValidInsurance { get; set; }
    public string Message1 { get; set; }
    public string Message2 { get; set; }
    public bool IsIndebt { get; set; }
    public string Image { get; set; }
    public int LocationId { get; set; }
    public int AlzheimerType { get; set; }
    public int DependenceToHelp { get; set; }
    public string WorkPlace { get; set; }
    public string SHIssue { get; set; }
    

    /// <summary>
    /// MaxLength is enforced only where DataAnnotations validation runs on this object; assigning a
    /// longer value does not throw.
    /// </summary>
    [MaxLength(50)]
    public string LastPatientAccompanyName { get; set; }

    [MaxLength(50)]
    public string LastPatientAccompanyPhoneNumber { get; set; } 
    public string PatientDescription { get; set; }
    public string ErrorMessage { get; set; }
    public bool IsDead { get; set; }
    public string  PersianDeathTime { get; set; }
    
    public bool IsValidateByTaminRepository { get; set; }

}
