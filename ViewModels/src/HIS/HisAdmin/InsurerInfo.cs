/*
 * Holds one insurer's settings as a flat record: coverage percentages per patient category, codes
 * for external insurance services, web-service credentials and activity flags. Display names label
 * UI fields, and the JSON attributes give some keys Persian names and keep the contract type and
 * the password out of serialized output.
 */
using Entities.HIS;
using Entities.LocationsEntities;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.HIS.HisAdmin
{
    public class InsurerInfo
    {
        [Display(Name = "ش.بیمه")]
        [JsonPropertyName("Id")]
        public int Id { get; set; }
        public int LocationId { get; set; }
        [JsonPropertyName("نام")]
        [Display(Name = "نام")]
        public string InsurerName { get; set; }
        [JsonIgnore]
        [Display(Name = "نوع قرارداد بیمه")]
        public InsurerType InsurerType { get; set; }
        [JsonPropertyName("%بستری")]
        [Display(Name = "%بستری")]
        public int InPatientPercentage { get; set; }
        [JsonPropertyName("%سرپایی")]
        [Display(Name = "%سرپایی")]
        public int OutPatientPercentage { get; set; }
        [JsonPropertyName("%تحت نظر")]
        [Display(Name = "%تحت نظر")]
        public int UnderCarePatientPercentage { get; set; }
        [JsonPropertyName("%متفاوت")]
        [Display(Name = "%متفاوت")]
        public bool? MultiValue { get; set; }
        public string WebServiceAddress { get; set; }
        [Display(Name = "رسا - کد نوع بیمه")]
        public string RasaInsuranceCode { get; set; }
        [Display(Name = "رسا - کد نوع بیمه تکمیلی")]
        public RasaApiInsuranceCode? RasaApiInsuranceCode { get; set; }
        [Display(Name = "رسا کد نوع مرکز درمانی")]
        public string RasaLocationCode { get; set; }
        [Display(Name = "کد ارسال کننده")]
        public string BankMelliSenderCode { get; set; }
        public BmiLocationCode BmiLocationCode { get; set; }
        public InsuranceWebServiceType InsuranceWebServiceType { get; set; }
        public string WebServiceUserName { get; set; }
        [JsonIgnore]
        public string WebServicePassword { get; set; }
        public string WebServiceEconomicCode { get; set; }
        public bool WebServiceIsActive { get; set; }
        [Display(Name = "وضعیت فعال / غیر فعال")]
        [JsonPropertyName("IsActive")]
        public bool IsActive { get; set; }
        public int InsuranceBoxId { get; set; }
        public bool? IsRegisteredOnline { get; set; }
    }
}
