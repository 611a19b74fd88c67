/*
 * Carries one request's inputs as plain settable properties with no validation attributes or
 * defaults, so every string starts as null until the caller sets it.
 */
using Entities.HIS;
using Entities.Person;
using Microsoft.AspNetCore.Http;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;
using ViewModels.HealthCareServiceViewmodels.RasaViewmodel;
using ViewModels.HIS;

namespace ViewModels.HealthCareServiceViewModels
{
    /// <summary>
    /// Request for the insurer service that is keyed by national code and contract, with its own
    /// credentials.
    /// </summary>
    public class HealthCareWebServiceViewModel
    {
        public string NationalCode { get; set; }
        public string ContractNumber { get; set; }
        public string RegisterationNo { get; set; }
        public string HospitalizationCause { get; set; }
        public string SessionCode { get; set; }
        /// <summary>
        /// An unset RasaServiceTypeId holds the enum's zero value rather than null, so a missing
        /// value cannot be told apart from a deliberate zero.
        /// </summary>
        public RasaServiceTypeId RasaServiceTypeId { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string EconomicCode { get; set; }
    }
}
