using Entities.HIS;
using ViewModels.HealthCareServiceViewModels;
using ViewModels.HIS;

namespace Service.HealthCareServices
{
    /// <summary>
    /// The insurers' health-care web services that the admission screens call: the Rasa web
    /// service (person inquiry, coverage, introduction letter, cost registration and its
    /// cancellation) and, for the person inquiry, whichever service the insurer uses.
    /// </summary>
    public interface IHealthCareWebServices
    {
        /// <summary>
        /// The person with this national code as the insurer's web service at this centre knows
        /// them (Rasa by national code; Bank Melli by the person code, for a doctor of this
        /// education level); null when the insurer has no active web service here or it did not
        /// answer.
        /// </summary>
        Task<PatientInfo> GetPatientInfoFromWebService(string nationalCode, int parentLocationId, int locationId, int insurerId, string personCode = "", int educationLevel = 0);

        /// <summary>
        /// Asks Rasa about the person with this national code, with the account of the first
        /// centre that has an active Rasa web service; null when none has.
        /// </summary>
        Task<WebServiceInsurance2Response> RasaGetInsurancePersonInquiry(string nationalCode);

        /// <summary>
        /// Asks Rasa about the patient of this admission with the account of this insurer at this
        /// centre; null when the insurer has no active Rasa web service there. A failed inquiry
        /// comes back with its Error.
        /// </summary>
        Task<WebServiceInsurance2Response> RasaGetInsurancePersonInquiry(int insurerId, int parentLocationId, long admissionId);

        /// <summary>
        /// Asks what the patient's policy still covers, with the account of whichever of the two
        /// insurers has an active Rasa web service at the centre; the answer carries that account
        /// and the session for the cost registration. Null when neither insurer has one.
        /// </summary>
        Task<WebServiceResult> RasaGetCoverage(HealthCareWebServicesViewmodel viewmodel);

        /// <summary>
        /// Asks for an introduction letter in the session of a coverage inquiry.
        /// </summary>
        Task<WebServiceResult> RasaGetIntruductionLetter(HealthCareWebServiceViewModel viewmodel);

        /// <summary>
        /// Registers the cost of the services as a claim, with the account and session that the
        /// coverage inquiry gave back; the answer carries the claim number.
        /// </summary>
        Task<WebServiceResult> RasaRegisterCost(HealthCareWebServicesViewmodel viewmodel);

        /// <summary>
        /// Cancels the claim with the account of this insurer at this centre; false when it has no
        /// active Rasa web service there or Rasa refused.
        /// </summary>
        Task<bool> RasaCancelClaim(WebServiceCancelClaimViewmodel viewmodel);
    }
}
