/*
 * Describes one insurer for listing and editing. Contract type, insurance group, insurance box and
 * web-service type each appear twice: once as a numeric or enum value kept out of JSON, and once
 * as a display name exported under its own key. Coverage percentages, external service codes and
 * web-service settings are carried alongside.
 */
using Entities.HIS;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;

namespace ViewModels.HIS.HisAdmin
{
    public class InsurersViewModel : CommonViewmodel
    {
        [Display(Name = "ش.بیمه")]
        [JsonPropertyName("Id")]
        public int Id { get; set; }
        public int LocationID { get; set; }
        [JsonIgnore]
        [Display(Name = "نوع قرارداد بیمه")]
        public InsurerType InsurerType { get; set; }
        [Display(Name = "نوع")]
        [JsonPropertyName("نوع")]
        public string InsurerTypeName { get; set; }
        [JsonPropertyName("نام")]
        [Display(Name = "نام")]
        public string InsurerName { get; set; }
        /// <summary>
        /// The blank line between the attributes and the property does not matter; both attributes
        /// still apply to InsuranceCode.
        /// </summary>
        [Display(Name = "کد بیمه در سپاس")]
        [JsonPropertyName("سپاس")]

        public int InsuranceCode { get; set; }
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }
        [Display(Name = "گروه بیمه")]
        [JsonIgnore]
        public int? InsuranceGroupId { get; set; }
        [Display(Name = "گروه بیمه")]
        [JsonPropertyName("گروه بیمه")]
        public string InsuranceGroupName { get; set; }
        [Display(Name = "صندوق بیمه")]
        [JsonIgnore]
        public int? InsuranceBoxId { get; set; }
        [Display(Name = "صندوق بیمه")]
        [JsonPropertyName("صندوق بیمه")]
        public string InsuranceBoxName { get; set; }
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
        /// <summary>
        /// Web-service fields other than the password have no JsonIgnore, so they are serialized
        /// with their property names.
        /// </summary>
        public string WebServiceAddress { get; set; }
        [Display(Name = "رسا - کد نوع بیمه")]
        public string RasaInsuranceCode { get; set; }
        [Display(Name = "رسا - کد نوع بیمه تکمیلی")]
        public RasaApiInsuranceCode? RasaApiInsuranceCode { get; set; }
        [Display(Name = "رسا کد نوع مرکز درمانی")]
        public string RasaLocationCode { get; set; }
        [Display(Name = "کد ارسال کننده")]
        public string BankMelliSenderCode { get; set; }
        public Entities.LocationsEntities.BmiLocationCode BmiLocationCode { get; set; }
        [JsonIgnore]
        [Display(Name = "نوع وب")]
        public InsuranceWebServiceType? InsuranceWebServiceType { get; set; }
        [JsonPropertyName("InsuranceWebServiceTypeName")]
        [Display(Name = "نوع وب")]
        public string InsuranceWebServiceTypeName { get; set; }
        public string WebServiceUserName { get; set; }
        /// <summary>
        /// Ignored as in InsurerInfo; the username and economic code below still serialize.
        /// </summary>
        [JsonIgnore]
        public string WebServicePassword { get; set; }
        public string WebServiceEconomicCode { get; set; }
        public bool WebServiceIsActive { get; set; }
    }
}
