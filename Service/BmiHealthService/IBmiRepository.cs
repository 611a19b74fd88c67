using ViewModels.HIS.BmiHealthService;

namespace Service.BmiHealthService
{
    /// <summary>
    /// The client of Bank Melli's (Jafam) claim service. Its answers are ResponseClass: IsSuccess
    /// 0 means the service accepted the request, any other value carries its Message.
    /// </summary>
    public interface IBmiRepository
    {
        /// <summary>
        /// Sends the prescription: BmiValidityType.Validity only asks whether the person is
        /// covered (the answer carries the person in PatientInfo); any other validity registers it,
        /// and the answer carries its number in BmiObjectReturn.message.validation_code.
        /// </summary>
        ResponseClass InquiryOrRegisterCost(SubmitPrescriptionViewmodel viewmodel, ApiClient client);

        /// <summary>
        /// Cancels the prescription registered under this claim (validation) number.
        /// </summary>
        ResponseClass DeletePrescription(ApiClient client, string prescriptionCode, string claimNumber);
    }
}
