/*
 * Insurance organization with codes, enum settings and whole-number percentages per patient type.
 * It may sit in an InsuranceBox and an InsuranceGroup. InsurersLocations rows attach it to
 * locations, and admissions, demands and turn-rating receptions collect under it.
 */
using static Common.ComonEnums;
using Entities.BaseEntities;
using Entities.VELTEVEXDashboard;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace Entities.HIS;

/// <summary>
/// سازمانهای بیمه گر
/// </summary>
[Description("سازمانهای بیمه گر")]
public class Insurer : BaseEntity
{
    /// <summary>
    /// JsonPropertyName pins the JSON key, so a camelCase serializer policy still writes "Id"
    /// rather than "id".
    /// </summary>
    [Key]
    [JsonPropertyName("Id")]
    public int Id { get; set; }

    public string InsurerName { get; set; }
    public int InsuranceCode { get; set; }
    /// <summary>
    /// These are plain ints, so percentages are whole numbers: 90 can be stored, but 90.5 cannot.
    /// </summary>
    public int InPatientPercentage { get; set; }
    public int OutPatientPercentage { get; set; }
    public int UnderCarePatientPercentage { get; set; }
    /// <summary>
    /// Validation accepts a code such as "123" and rejects "1234". Null passes because the property
    /// is nullable.
    /// </summary>
    [MaxLength(3)]
    public string? RasaInsuranceCode { get; set; }
    public InsurerType InsurerType { get; set; }
    public InsurerCodeType InsurerCodeType { get; set; }



    public ICollection<InsurersLocations> InsurersLocations { get; set; }
    public ICollection<Admission> Admissions { get; set; }
    public ICollection<Admission> Admissions2 { get; set; }
    public virtual ICollection<InsuranceDemand> InsuranceDamands { get; set; }
    public int? InsuranceBoxId { get; set; }
    public InsuranceBox InsuranceBox { get; set; }
    public int? InsuranceGroupId { get; set; }
    public InsuranceGroup InsuranceGroup { get; set; }
    public ICollection<TurnRatingReception> TurnRatingReception { get; set; }
    public InsuranceWebServiceType? InsuranceWebServiceType { get; set; }
    public RasaApiInsuranceCode? RasaApiInsuranceCode { get; set; }
}
