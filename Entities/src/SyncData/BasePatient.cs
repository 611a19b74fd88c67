/*
 * Holds one patient record as plain auto-properties: identity and family names, birth and contact
 * data, location ids, insurance numbers, a set of coded status fields, audit fields, and raw
 * fingerprint and image bytes. Nothing is validated, defaulted or derived here, so every relation
 * between fields rests on the code that fills the object. Most coded values are nullable ints, so
 * they can be absent rather than zero.
 */
using System;

namespace Entities.SyncData
{
  public class BasePatient
  {

    public int Id { get; set; }

    public string FirstName { get; set; }

    public string LastName { get; set; }

    public DateTime? BirthDate { get; set; }

    public string NationalCode { get; set; }

    public string FatherName { get; set; }

    public string BirthPlace { get; set; }

    public string Address { get; set; }

    public string HomeTel { get; set; }

    public string TelNo1 { get; set; }

    public string PhoneNumber { get; set; }

    /// <summary>
    /// MaritalStatus, Gender, EducationLevel and PersonJob are non-nullable ints, so an unset value
    /// reads as 0 rather than null; most other coded fields in this class are nullable.
    /// </summary>
    public int MaritalStatus { get; set; }

    public int Gender { get; set; }

    public int EducationLevel { get; set; }

    public string Description { get; set; }

    public string InsertBy { get; set; }

    public DateTime InsertDate { get; set; }

    public string UpdateBy { get; set; }

    public DateTime? UpdateDate { get; set; }

    public string DeleteBy { get; set; }

    public DateTime? DeleteDate { get; set; }

    public bool IsActive { get; set; }

    public int? JanbazPercent { get; set; }

    public string WorkPlace { get; set; }

    public int? LastInsurerId { get; set; }

    public int? JanbaziLocationId { get; set; }

    public int? JanbaziCityID { get; set; }

    public string JanbazCode { get; set; }

    /// <summary>
    /// Insurance numbers and serials come in several numbered variants (LastInsuranceNo1 and No2,
    /// LastInsuranceSerialNo, SerialNo1 and SerialNo2). Each is an independent string, and nothing
    /// here keeps them in step.
    /// </summary>
    public string LastInsuranceNo2 { get; set; }

    public string LastInsuranceSerialNo { get; set; }

    public string SHNo { get; set; }

    public string SHSeries { get; set; }

    public string FatherLastName { get; set; }

    public string MotherFirstName { get; set; }

    public string MotherLastName { get; set; }

    public int PersonJob { get; set; }

    public string GuidClient { get; set; }

    public string GuidController { get; set; }

    public int? AmputationLevelId { get; set; }

    public string BonyadRecordNo { get; set; }

    public int? RelationId { get; set; }

    public bool? IsDifficultDisease { get; set; }

    public bool? IsIsargar { get; set; }

    public int? VisitFamilyType { get; set; }

    public int? CityDistrictId { get; set; }

    public int? CityId { get; set; }

    public int? ProvinceId { get; set; }

    public string PostalCode { get; set; }

    /// <summary>
    /// SHSerial sits beside SHNo and SHSeries as another independent string.
    /// </summary>
    public string SHSerial { get; set; }

    public int? LastInsurer2Id { get; set; }

    public int? LastJanbazOfficeId { get; set; }

    public int? FamillyRelationId { get; set; }

    public string InsertedBy { get; set; }

    public string UpdatedBy { get; set; }

    public string LastInsuranceNo1 { get; set; }

    public string LastInsuranceSerialNo1 { get; set; }

    public string LastInsuranceSerialNo2 { get; set; }

    /// <summary>
    /// DeathTime and IsDead are separate nullable values, and neither is set from the other in this
    /// class.
    /// </summary>
    public DateTime? DeathTime { get; set; }

    public bool? IsDead { get; set; }

    public string PersonCode { get; set; }

    public string InsertIpAddress { get; set; }

    public string UpdateIpAddress { get; set; }

    public bool? IsForeigners { get; set; }

    public int? AlzheimerType { get; set; }

    public int? Cult { get; set; }

    public int? DependenceToHelp { get; set; }

    public int? Religion { get; set; }

    public string SHIssue { get; set; }

    /// <summary>
    /// FingerPrint and Image are byte arrays held on the record itself and can be null. No format
    /// or size is enforced here.
    /// </summary>
    public byte[] FingerPrint { get; set; }

    public byte[] Image { get; set; }
  }
}
