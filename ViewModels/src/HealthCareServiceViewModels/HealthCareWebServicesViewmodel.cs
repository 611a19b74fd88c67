/*
 * Carries one request to an insurer web service together with its reply amounts. AmountViewmodel
 * supplies the money fields, ServiceGroups and ErrorMessage. This class adds the patient's
 * national code, the admission, insurer and unit identifiers, the service events, and the
 * UserName, Password and EconomicCode values the call sends. The six-argument constructor fills
 * the identity and credential fields. Every other field is assigned separately before the object
 * is used.
 */
using Entities.HIS;
using Entities.Person;
using Microsoft.AspNetCore.Http;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;
using ViewModels.HealthCareServiceViewmodels.RasaViewmodel;
using ViewModels.HIS;


namespace ViewModels.HealthCareServiceViewModels
{
    public class HealthCareWebServicesViewmodel : AmountViewmodel
    {
        public HealthCareWebServicesViewmodel() { }
        /// <summary>
        /// Sets only these six properties. Everything else keeps its default: strings and
        /// ServiceEvents are null, and the int and long fields are zero. ServiceEvents must
        /// therefore be assigned before anything enumerates it.
        /// </summary>
        public HealthCareWebServicesViewmodel(string userName, string password, string economicCode,long admissionId,string nationalCode, string hCPUnitEhrCode)
        {
            this.UserName = userName;
            this.Password = password;
            this.EconomicCode = economicCode;
            this.AdmissionId = admissionId;
            this.NationalCode = nationalCode;
            this.HCPUnitEhrCode = hCPUnitEhrCode;

        }
        public string NationalCode { get; set; }
        public long AdmissionId { get; set; }
        public string FirstInsuranceCode { get; set; }
        public string RasaServiceCode { get; set; }
        public string ServiceItem { get; set; }
        public string TerminologyCode { get; set; }
        public string HCPUnitEhrCode { get; set; }
        public string SessionCode { get; set; }
        /// <summary>
        /// ServiceTypeId, InsurerId1, InsurerId2 and ParentLocationId are plain ints with no
        /// nullable form. An unset value therefore reads as 0, not as missing.
        /// </summary>
        public int ServiceTypeId { get; set; }
        public string RegisterationNo { get; set; }
        public int InsurerId1 { get; set; }
        public int InsurerId2 { get; set; }
        public int ParentLocationId { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string EconomicCode { get; set; }
        public List<ServiceEvent> ServiceEvents { get; set; }
        public RasaInsurerRequestType RasaInsurerRequestType { get; set; }
        public string HospitalizationCause { get; set; }
    }
    /// <summary>
    /// Holds the same three string properties that HealthCareWebServicesViewmodel declares for
    /// itself. Nothing shown copies values between the two classes.
    /// </summary>
    public class WebServiceSecurityData
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public string EconomicCode { get; set; }
     }
}
