/*
 * A flat record of an admission that holds its patient, doctor, location, insurer, letter, manager
 * and transport details in one object and has no behaviour. No member has validation or JSON
 * attributes, so serializers and binders see every property under its C# name. Several dates
 * appear twice, once as a DateTime and once as a P-prefixed string.
 */
using System;

namespace ViewModels.HIS.Views;

public class AdmissionView
{
    public string FullName { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string NationalCode { get; set; }
    public string JanbazCode { get; set; }
    /// <summary>
    /// JanbazPercent and the two ids after it are nullable, so null can mean no value, which is
    /// different from 0.
    /// </summary>
    public int? JanbazPercent { get; set; }
    public int? JanbaziCityID { get; set; }
    public int? JanbaziLocationId { get; set; }
    public string WorkPlace { get; set; }
    public string DoctorName { get; set; }
    public string LocationName { get; set; }
    /// <summary>
    /// RegisterationNo is a non-nullable int, so it reads 0 when no number is present.
    /// </summary>
    public int RegisterationNo { get; set; }
    public long AdmissionId { get; set; }
    public string Bimeh1 { get; set; }
    public string Bimeh2 { get; set; }
    /// <summary>
    /// Held as an int rather than the AdmissionType enum that ServiceEventViewmodel uses, so
    /// callers must convert it themselves.
    /// </summary>
    public int AdmissionType { get; set; } //نوع پذیرش
    /// <summary>
    /// String companion of the VisitDate DateTime below; the two are separate properties and
    /// nothing here keeps them in step.
    /// </summary>
    public string PVisitDate { get; set; }
    public string PDateIn { get; set; }
    public int? PageNo { get; set; }
    public string InsuranceNo { get; set; }
    public string InsuranceSerialNo { get; set; }
    public string InsuranceNo2 { get; set; }
    public string InsuranceSerialNo2 { get; set; }
    public string InsurerName { get; set; }
    public int? InsurerID2 { get; set; }
    public string gender { get; set; }
    public string Recepiant { get; set; }
    public string PInfoStartDate { get; set; }
    public string PInfoEndDate { get; set; }
    public string SessionQty { get; set; }
    public string PNextVisitDate { get; set; }
    public string PCompleteDate { get; set; }
    public string Title { get; set; }
    public string LetterSigner { get; set; }
    public string LetterNo { get; set; }
    public string PLetterDate { get; set; }
    public string Description { get; set; }
    public string Parent { get; set; }
    public DateTime VisitDate { get; set; }
    public DateTime? NextVisitDate { get; set; }
    public DateTime? CompleteDate { get; set; }
    public DateTime? InfoStartDate { get; set; }
    public DateTime? InfoEndDate { get; set; }
    public DateTime? LetterDate { get; set; }
    public int LocationID { get; set; }
    public int? ParentLocationID { get; set; }
    public DateTime DateIn { get; set; }
    public string SignerTitle { get; set; }
    /// <summary>
    /// Raw image bytes held inside the object, so each instance carries the whole image.
    /// </summary>
    public byte[] Image { get; set; }
    public string PBirthDate { get; set; }
    public string ParentLocationDisplayName { get; set; }
    public string LocationDisplayName { get; set; }
    public string RecordNo { get; set; }
    public string Address { get; set; }
    public string HomeTel { get; set; }
    public string PhoneNumber { get; set; }
    public string FatherName { get; set; }
    public int PTGender { get; set; }
    public string ReasonName { get; set; }
    public int? AdmissionReasonID { get; set; }
    public string CertNo { get; set; }
    /// <summary>
    /// IsCompleteCase is a string and IsComplete is a bool; they exist side by side, and nothing
    /// here derives one from the other.
    /// </summary>
    public string IsCompleteCase { get; set; }
    public bool IsComplete { get; set; }
    public string JanbazOfficeName { get; set; }
    public string TechnicalManagerTitle { get; set; }
    public string TechnicalManagerName { get; set; }
    public string ManagerTitle { get; set; }
    public string ManagerName { get; set; }
    public bool HasNeedNextVisit { get; set; }
    public string ProviderID { get; set; }
    public int? InsurerID { get; set; }
    public int EndKM { get; set; }
    public string EndPoint { get; set; }
    public int StartKM { get; set; }
    public string StartPoint { get; set; }
    public bool IsActive { get; set; }
    /// <summary>
    /// AccountStatusType and VisitFamilyType are plain ints here, and VisitFamilyTypeName carries
    /// the matching text.
    /// </summary>
    public int AccountStatusType { get; set; }
    public string UnknownPatientName { get; set; }
    public int? Insurer1Percent { get; set; }
    public int VisitFamilyType { get; set; }
    public string VisitFamilyTypeName { get; set; }
    public string ProviderName { get; set; }
    public string ProviderName2 { get; set; }
    /// <summary>
    /// Nullable TimeSpan values that sit alongside the nullable InfoStartDate and InfoEndDate.
    /// </summary>
    public TimeSpan? InfoStartTime { get; set; }
    public TimeSpan? InfoEndTime { get; set; }
    public int? MissionQty { get; set; }
    public int? JanbazOfficeId { get; set; }
    public int DoctorID { get; set; }
    public int PatientID { get; set; }
    public string FamilyRelationName { get; set; }
    public string PlaceOfServices { get; set; }

    /// <summary>
    /// A nullable id paired with the FamilyRelationName text above, so null means there is no
    /// relation id.
    /// </summary>
    public int? FamillyRelationId { get; set; }
    public string MaritalStatusName { get; set; }
    public string EducationLevelName { get; set; }
    /// <summary>
    /// Isargar is a string, not a bool, so it holds text rather than a flag.
    /// </summary>
    public string Isargar { get; set; }
}
