/*
 * Sends prescription validity inquiries, cost registrations and deletions to the claim service as
 * JSON POSTs and turns each answer into a ResponseClass. Both public methods build a request that
 * derives from AccountRequest, so every body carries the centre's economic code, user name,
 * password and location code from the ApiClient. Both then hand the request to Post, which applies
 * the client's timeout and reads the answer into BmiObjectReturn, with IsSuccess 0 meaning success
 * and 1 failure. Only a validity inquiry goes on to copy the employee in the answer into
 * PatientInfo.
 */
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.Extensions.Configuration;
using ViewModels.HIS;
using ViewModels.HIS.BmiHealthService;

namespace Service.BmiHealthService
{
    /// <summary>
    /// Calls Bank Melli's (Jafam) claim service at the address of the setting "Bmi:BaseUrl". The
    /// callers wait for the answer in place, so the calls are synchronous.
    /// </summary>
    public class BmiRepository(HttpClient httpClient, IConfiguration configuration) : IBmiRepository
    {
        private const string NotConnected = "ارتباط با سرویس بانک ملی (جافام) برقرار نشد";

        /// <summary>
        /// The trailing slash is trimmed so that joining with "/" and a path gives one slash, e.g.
        /// a base ending in "/api/" plus "prescriptions" gives "/api/prescriptions".
        /// </summary>
        private readonly string _baseUrl = configuration["Bmi:BaseUrl"]?.TrimEnd('/');

        public ResponseClass InquiryOrRegisterCost(SubmitPrescriptionViewmodel viewmodel, ApiClient client)
        {
            // The validity type decides the request's meaning; only an inquiry fills PatientInfo
            // below, while a registration returns the bare response.
            var isInquiry = viewmodel.BmiValidityType == BmiValidityType.Validity;
            // A null item list is sent as an empty JSON array, so the items field is always
            // present.
            var response = Post("prescriptions", new PrescriptionRequest(client)
            {
                PrescriptionCode = viewmodel.prescription_code,
                PrescriptionType = viewmodel.BmiPrescriptionType.ToString(),
                Validity = viewmodel.BmiValidityType.ToString(),
                VisitDate = viewmodel.VisitDate,
                ServiceDate = viewmodel.ServiceDate,
                RegistrationNo = viewmodel.RegistrationNo,
                TotalPrice = viewmodel.TotalPrice,
                Payment = viewmodel.Payment,
                Items = viewmodel.PrescriptionItems ?? []
            }, client);
            // Each step is null-conditional: a failed call has no BmiObjectReturn, and an answer
            // without a message or employee also leaves employee null, so PatientInfo then stays
            // unset.
            var employee = response.BmiObjectReturn?.message?.employee;
            // IsSuccess 0 is the success value that Post sets when the status code and the
            // service's status both say so.
            if (isInquiry && response.IsSuccess == 0 && employee != null)
                response.PatientInfo = new PatientInfo
                {
                    FullName = employee.name,
                    LastInsuranceNo1 = employee.code,
                    IsValidInsurance = true,
                    Message1 = response.SuccessMessage
                };
            return response;
        }

        /// <summary>
        /// The claim number is sent as the request's validation_code.
        /// </summary>
        public ResponseClass DeletePrescription(ApiClient client, string prescriptionCode, string claimNumber)
        {
            return Post("prescriptions/delete", new DeleteRequest(client)
            {
                PrescriptionCode = prescriptionCode,
                ValidationCode = claimNumber
            }, client);
        }

        /// <summary>
        /// Posts the request and turns the service's answer (or its silence) into a ResponseClass.
        /// </summary>
        private ResponseClass Post(string path, object body, ApiClient client)
        {
            // A TimeoutSeconds of zero or less gives a token that never cancels, so only the
            // HttpClient's own timeout applies.
            using var timeout = client.TimeoutSeconds > 0
                ? new CancellationTokenSource(TimeSpan.FromSeconds(client.TimeoutSeconds))
                : new CancellationTokenSource();
            try
            {
                // Serializing by the runtime type puts the derived request's properties and the
                // inherited account fields in the body, under their JsonPropertyName names.
                using var request = new HttpRequestMessage(HttpMethod.Post, $"{_baseUrl}/{path}")
                {
                    Content = JsonContent.Create(body, body.GetType())
                };
                // The same token bounds both sending and reading the body, so a slow body counts
                // against the same timeout.
                using var response = httpClient.Send(request, timeout.Token);
                using var stream = response.Content.ReadAsStream(timeout.Token);
                var answer = JsonSerializer.Deserialize<BmiResponseReturn.BmiObjectReturn>(stream);
                // A literal JSON null body gives no answer; the HTTP status code becomes the code,
                // e.g. a 502 reply yields code "502" with the not-connected message.
                if (answer == null)
                    return new ResponseClass(((int)response.StatusCode).ToString(), NotConnected, false, 1);
                // Success needs both a 2xx status and status "ok". For example, a 200 with any
                // other status gives IsSuccess 1, the service's code and name, and no success
                // message. The third argument is true whenever the service answered in its shape.
                var ok = response.IsSuccessStatusCode && answer.status == "ok";
                return new ResponseClass(answer.code, answer.name, true, ok ? 0 : 1, answer, ok ? answer.name : null);
            }
            catch (Exception exception) when (exception is HttpRequestException or JsonException or OperationCanceledException)
            {
                // Network errors, unreadable JSON and timeouts all give code "-1"; any other
                // exception type reaches the caller.
                return new ResponseClass("-1", NotConnected, false, 1);
            }
        }

        /// <summary>
        /// The fields every request carries: the centre's account.
        /// </summary>
        private class AccountRequest(ApiClient client)
        {
            /// <summary>
            /// The account values are read once from the client when the request is built and
            /// cannot be changed afterwards.
            /// </summary>
            [JsonPropertyName("economic_code")] public string EconomicCode { get; } = client.EconomicCode;
            [JsonPropertyName("username")] public string UserName { get; } = client.UserName;
            [JsonPropertyName("password")] public string Password { get; } = client.Password;
            [JsonPropertyName("location_code")] public int LocationCode { get; } = client.LocationCode;
        }

        private class PrescriptionRequest(ApiClient client) : AccountRequest(client)
        {
            [JsonPropertyName("prescription_code")] public string PrescriptionCode { get; set; }
            [JsonPropertyName("prescription_type")] public string PrescriptionType { get; set; }
            [JsonPropertyName("validity")] public string Validity { get; set; }
            [JsonPropertyName("visit_date")] public string VisitDate { get; set; }
            [JsonPropertyName("service_date")] public string ServiceDate { get; set; }
            [JsonPropertyName("registration_no")] public string RegistrationNo { get; set; }
            [JsonPropertyName("total_price")] public int TotalPrice { get; set; }
            [JsonPropertyName("payment")] public int Payment { get; set; }
            [JsonPropertyName("items")] public List<BmiServiceItems> Items { get; set; }
        }

        /// <summary>
        /// Shares prescription_code with PrescriptionRequest but carries none of the prescription
        /// details.
        /// </summary>
        private class DeleteRequest(ApiClient client) : AccountRequest(client)
        {
            [JsonPropertyName("prescription_code")] public string PrescriptionCode { get; set; }
            [JsonPropertyName("validation_code")] public string ValidationCode { get; set; }
        }
    }
}
