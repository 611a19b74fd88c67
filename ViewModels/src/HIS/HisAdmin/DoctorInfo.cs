/*
 * Carries a doctor's record between layers. In JSON only the id, full name, registration number,
 * field id and user id appear. The education level and the Ihio fields are ignored by the
 * serializer.
 */
using System.Text.Json.Serialization;
using Entities.HIS;

namespace ViewModels.HIS.HisAdmin;

public class DoctorInfo
{
    [JsonPropertyName("Id")]
    public int Id { get; set; }

    [JsonPropertyName("FullName")]
    public string FullName { get; set; }

    public int RegisterationNo { get; set; }

    [JsonPropertyName("EducationLevel")]
    [JsonIgnore]
    public DoctorsEducationLevels EducationLevel { get; set; }
    
    /// <summary>
    /// JsonIgnore applies when writing and when reading, so these Ihio fields and LocationId are
    /// left out of responses and are never filled from a JSON body.
    /// </summary>
    [JsonIgnore] 
    public string? IhioCpartyItemId { get; set; }
    [JsonIgnore] 
    public string? IhioUserName { get; set; }
    [JsonIgnore] 
    public string? IhioPassword { get; set; }
    [JsonIgnore] 
    public int? IhioPartnerId { get; set; }
    [JsonIgnore] 
    public int? IhioCPartyId { get; set; }
    [JsonIgnore] 
    public bool IsIhioSaveReception { get; set; }
    [JsonIgnore]
    public int LocationId { get; set; }
    
    public int? DoctorFieldId { get; set; }

    public string DoctorUserId { get; set; }
}

/// <summary>
/// Holds just an id and a name, which is lighter than DoctorInfo when only those two values are
/// needed.
/// </summary>
public class DoctorNameId
{
    public int Id{ get; set; }
    
    public string FullName { get; set; }
}
