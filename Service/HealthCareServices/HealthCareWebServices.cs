/*
 * Calls the insurers' web services for patient lookup, coverage inquiry, introduction letters,
 * claim registration and claim cancellation. GetPatientInfoFromWebService branches on the
 * insurer's service type and sends Jafam insurers through IBmiRepository. The other calls go to
 * the Rasa endpoints through Post, which yields null on network, timeout or shape failures;
 * callers turn that null into null, false, or a reply carrying the not-connected message. The
 * coverage, letter and claim results hand back the account and session code, so each later step
 * can be called with the values the earlier step returned.
 */
using System.Net.Http.Json;
using System.Text.Json;
using Common.Utilities;
using Data;
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Service.BmiHealthService;
using Service.HealthCareServices.WsResultModels;
using Service.HisRepository.Interfaces;
using ViewModels.HealthCareServiceViewModels;
using ViewModels.HIS;
using ViewModels.HIS.BmiHealthService;
using ViewModels.HIS.HisAdmin;

namespace Service.HealthCareServices
{
    /// <summary>
    /// Calls the Rasa web service at the address of the setting "HealthCare:BaseUrl". The account
    /// of each call is the insurer's web-service user, password and economic code that
    /// InsurersLocations stores for the centre, or the one a coverage inquiry handed back.
    /// </summary>
    public class HealthCareWebServices(HttpClient httpClient, IConfiguration configuration, PortalDbContext context,
        IInsurerRepository insurers, IBmiRepository bmi) : IHealthCareWebServices
    {
        private const string NotConnected = "ارتباط با وب سرویس رسا برقرار نشد";

        /// <summary>
        /// The introduction letter's answer keeps its details in fields.
        /// </summary>
        private static readonly JsonSerializerOptions LetterJson = new(JsonSerializerDefaults.Web) { IncludeFields = true };

        /// <summary>
        /// The trailing slash is trimmed so that joining with "/" and an endpoint path gives a
        /// single slash.
        /// </summary>
        private readonly string _baseUrl = configuration["HealthCare:BaseUrl"]?.TrimEnd('/');

        public async Task<PatientInfo> GetPatientInfoFromWebService(string nationalCode, int parentLocationId, int locationId, int insurerId, string personCode = "", int educationLevel = 0)
        {
            // A null account means the insurer has no active web service at the centre; the call
            // then falls through to the final null.
            var account = await insurers.HasActiveWebService(insurerId, parentLocationId);
            if (account?.InsuranceWebServiceType == InsuranceWebServiceType.Rasa)
            {
                // The inquiry is posted here rather than through PersonInquiry because this method
                // returns a PatientInfo, not a WebServiceInsurance2Response.
                var person = await Post<RasaPersonInquiryReply>("rasa/inquiry", new RasaPersonInquiryRequest
                {
                    UserName = account.WebServiceUserName,
                    Password = account.WebServicePassword,
                    EconomicCode = account.WebServiceEconomicCode,
                    NationalCode = nationalCode
                });
                // No reply and a refusal both end as null, so the caller cannot tell a lost
                // connection from a rejected person.
                if (person?.IsSuccess != true)
                    return null;
                // The name parts are joined with a space. The birth and policy dates go through
                // ConvertMiladiToShamsi, and Message1 packs the company, contract number, status
                // and policy period into one line.
                return new PatientInfo
                {
                    NationalCode = person.NationalCode,
                    FirstName = person.FirstName,
                    LastName = person.LastName,
                    FullName = person.FirstName + " " + person.LastName,
                    FatherName = person.FatherName,
                    PersianBirthDate = person.BirthDate.ConvertMiladiToShamsi(),
                    Gender = person.Gender,
                    PhoneNumber = person.PhoneNumber,
                    Image = person.Image,
                    LocationId = locationId,
                    IsValidInsurance = true,
                    Message1 = $"{person.InsurerCompanyName} : {person.ContractNumber} {person.ContractStatus} {person.PolicyStartDate.ConvertMiladiToShamsi()} - {person.PolicyEndDate.ConvertMiladiToShamsi()}"
                };
            }

            if (account?.InsuranceWebServiceType == InsuranceWebServiceType.Jafam)
            {
                // Today's date in yyyy-MM-dd serves as both the visit and the service date of the
                // inquiry.
                var today = DateTime.Now.ToString("yyyy-MM-dd");
                // The Validity type makes InquiryOrRegisterCost treat this as an inquiry and fill
                // PatientInfo. The personCode is sent as the prescription code. A GeneralService
                // education level selects service_page, and any other level selects doctor_page.
                var inquiry = bmi.InquiryOrRegisterCost(new SubmitPrescriptionViewmodel
                {
                    prescription_code = personCode,
                    BmiPrescriptionType = educationLevel == (int)DoctorsEducationLevels.GeneralService ? BmiPrescriptionType.service_page : BmiPrescriptionType.doctor_page,
                    BmiValidityType = BmiValidityType.Validity,
                    RegistrationNo = "*",
                    VisitDate = today,
                    ServiceDate = today,
                    PrescriptionItems = []
                }, new ApiClient(account.WebServiceEconomicCode, account.WebServiceUserName, account.WebServicePassword, (int)account.BmiLocationCode));
                // IsSuccess 0 is the success value, and PatientInfo exists only when the answer
                // named an employee.
                if (inquiry.IsSuccess != 0 || inquiry.PatientInfo == null)
                    return null;
                // The national code and location come from the caller, because the inquiry result
                // does not fill them.
                inquiry.PatientInfo.NationalCode = nationalCode;
                inquiry.PatientInfo.LocationId = locationId;
                return inquiry.PatientInfo;
            }

            // Reached when there is no active web service or the service type is neither Rasa nor
            // Jafam.
            return null;
        }

        public async Task<WebServiceInsurance2Response> RasaGetInsurancePersonInquiry(string nationalCode)
        {
            // Takes the active Rasa account with the lowest Id from every centre, with no filter
            // by centre or insurer.
            var account = await context.InsurersLocations.AsNoTracking()
                .Where(w => w.IsActive && w.WebServiceIsActive == true && w.Insurers.InsuranceWebServiceType == InsuranceWebServiceType.Rasa)
                .OrderBy(o => o.Id)
                .Select(s => new RasaCredentials { UserName = s.WebServiceUserName, Password = s.WebServicePassword, EconomicCode = s.WebServiceEconomicCode })
                .FirstOrDefaultAsync();
            // The admission Id is 0 because this lookup is not tied to an admission.
            return account == null ? null : await PersonInquiry(account, nationalCode, 0);
        }

        public async Task<WebServiceInsurance2Response> RasaGetInsurancePersonInquiry(int insurerId, int parentLocationId, long admissionId)
        {
            var account = await RasaAccount(parentLocationId, insurerId);
            if (account == null)
                return null;
            // The national code comes from the admission's patient; the account lookup above runs
            // first, so no query is made without an account.
            var nationalCode = await context.Admissions.AsNoTracking()
                .Where(w => w.Id == admissionId)
                .Select(s => s.Patients.NationalCode)
                .FirstOrDefaultAsync();
            return await PersonInquiry(Credentials(account), nationalCode, admissionId);
        }

        public async Task<WebServiceResult> RasaGetCoverage(HealthCareWebServicesViewmodel viewmodel)
        {
            // Insurer 1 is tried before insurer 2; an Id of 0 marks an absent insurer and is
            // skipped.
            var account = await RasaAccount(viewmodel.ParentLocationId, viewmodel.InsurerId1, viewmodel.InsurerId2);
            if (account == null)
                return null;
            // The account's Rasa insurance and location codes go into the request. A missing reply
            // becomes a reply whose only content is the not-connected message.
            var coverage = await Post<RasaCoverageReply>("rasa/coverage", new RasaCoverageRequest
            {
                UserName = account.WebServiceUserName,
                Password = account.WebServicePassword,
                EconomicCode = account.WebServiceEconomicCode,
                NationalCode = viewmodel.NationalCode,
                InsuranceCode = account.RasaInsuranceCode,
                LocationCode = account.RasaLocationCode,
                RasaServiceCode = viewmodel.RasaServiceCode,
                RegisterationNo = viewmodel.RegisterationNo,
                RequestType = (int)viewmodel.RasaInsurerRequestType,
                TotalAmount = viewmodel.TotalAmount,
                FranchiseAmount = viewmodel.FranchiseAmount,
                FirstCoverAmount = viewmodel.FirstCoverAmount,
                InsuredAmount = viewmodel.InsuredAmount,
                CoveredAmount = viewmodel.CoveredAmount
            }) ?? new RasaCoverageReply { Error = NotConnected };
            // The account and session code are returned with the result so that
            // RasaGetIntruductionLetter and RasaRegisterCost can reuse them without another
            // lookup.
            return new WebServiceResult
            {
                IsSuccess = coverage.IsSuccess,
                Error = coverage.Error,
                CoverageRemainedAmount = coverage.CoverageRemainedAmount,
                FranchisePercent = coverage.FranchisePercent,
                ContractStatus = coverage.ContractStatus,
                ContractNumber = coverage.ContractNumber,
                PolicyStartDate = coverage.PolicyStartDate,
                PolicyEndDate = coverage.PolicyEndDate,
                MainInsuredNationalCode = coverage.MainInsuredNationalCode,
                FirstInsuranceCode = coverage.FirstInsuranceCode,
                sessionCode = coverage.SessionCode,
                UserName = account.WebServiceUserName,
                Password = account.WebServicePassword,
                EconomicCode = account.WebServiceEconomicCode
            };
        }

        public async Task<WebServiceResult> RasaGetIntruductionLetter(HealthCareWebServiceViewModel viewmodel)
        {
            // The viewmodel is posted as it stands, and LetterJson is used both to write the
            // request and to read the answer.
            var letter = await Post<IntroductionLetterResult>("rasa/introduction-letters", viewmodel, LetterJson)
                         ?? new IntroductionLetterResult { ErrorMessage = NotConnected };
            return new WebServiceResult
            {
                IsSuccess = letter.IsSuccess,
                Error = letter.ErrorMessage,
                ClaimNumber = letter.ClaimNumber,
                ContractNumber = viewmodel.ContractNumber,
                sessionCode = viewmodel.SessionCode,
                UserName = viewmodel.UserName,
                Password = viewmodel.Password,
                EconomicCode = viewmodel.EconomicCode
            };
        }

        public async Task<WebServiceResult> RasaRegisterCost(HealthCareWebServicesViewmodel viewmodel)
        {
            // The account, session and contract come from the viewmodel, which is filled by an
            // earlier coverage call; no lookup is made here.
            var claim = await Post<RasaClaimReply>("rasa/claims", new RasaClaimRequest
            {
                UserName = viewmodel.UserName,
                Password = viewmodel.Password,
                EconomicCode = viewmodel.EconomicCode,
                SessionCode = viewmodel.SessionCode,
                NationalCode = viewmodel.NationalCode,
                ContractNumber = viewmodel.ContractNumber,
                FirstInsuranceCode = viewmodel.FirstInsuranceCode,
                RegisterationNo = viewmodel.RegisterationNo,
                RequestType = (int)viewmodel.RasaInsurerRequestType,
                TotalAmount = viewmodel.TotalAmount,
                FranchiseAmount = viewmodel.FranchiseAmount,
                FirstCoverAmount = viewmodel.FirstCoverAmount,
                InsuredAmount = viewmodel.InsuredAmount,
                CoveredAmount = viewmodel.CoveredAmount,
                Items = (viewmodel.ServiceEvents ?? []).Select(s => new RasaClaimItem
                {
                    ServiceCode = s.MasterService?.RasaServiceCode ?? viewmodel.RasaServiceCode,
                    ServiceName = s.MasterService?.ServiceName,
                    Qty = s.Qty,
                    TotalAmount = (long)s.TotalAmount,
                    PayAmount = (long)s.PayAmount
                }).ToList()
            }) ?? new RasaClaimReply { Error = NotConnected };
            return new WebServiceResult
            {
                IsSuccess = claim.IsSuccess,
                Error = claim.Error,
                ClaimNumber = claim.ClaimNumber,
                ContractNumber = viewmodel.ContractNumber,
                FirstInsuranceCode = viewmodel.FirstInsuranceCode,
                sessionCode = viewmodel.SessionCode,
                UserName = viewmodel.UserName,
                Password = viewmodel.Password,
                EconomicCode = viewmodel.EconomicCode
            };
        }

        public async Task<bool> RasaCancelClaim(WebServiceCancelClaimViewmodel viewmodel)
        {
            // The account is looked up again from the insurer and centre; when there is none, no
            // request is sent.
            var account = await RasaAccount(viewmodel.ParentLocationId, viewmodel.InsurerId);
            if (account == null)
                return false;
            var cancel = await Post<RasaReply>("rasa/claims/cancel",
                new RasaCancelClaimModel(viewmodel.ClaimNumber, (int)viewmodel.CancelCauseId, viewmodel.CancelCauseDescription,
                    account.WebServiceUserName, account.WebServicePassword, account.WebServiceEconomicCode)
                {
                    RasaCancelCause = viewmodel.CancelCauseId
                });
            // False covers both no reply and a refusal.
            return cancel?.IsSuccess == true;
        }

        /// <summary>
        /// The first of these insurers that has an active Rasa web service at the centre, with its
        /// account there.
        /// </summary>
        private async Task<InsurerInfo> RasaAccount(int parentLocationId, params int[] insurerIds)
        {
            // Ids of 0 are skipped and the order of the arguments is kept. For example, (0, 7)
            // queries only insurer 7. An insurer whose active service is not Rasa is passed over,
            // and the next one is tried.
            foreach (var insurerId in insurerIds.Where(w => w != 0))
            {
                var account = await insurers.HasActiveWebService(insurerId, parentLocationId);
                if (account?.InsuranceWebServiceType == InsuranceWebServiceType.Rasa)
                    return account;
            }
            return null;
        }

        private static RasaCredentials Credentials(InsurerInfo account) => new()
        {
            UserName = account.WebServiceUserName,
            Password = account.WebServicePassword,
            EconomicCode = account.WebServiceEconomicCode
        };

        /// <summary>
        /// Always returns a response. Error is empty on success; otherwise it holds the reply's
        /// error, or the not-connected message when the reply gave none or never came.
        /// </summary>
        private async Task<WebServiceInsurance2Response> PersonInquiry(RasaCredentials account, string nationalCode, long admissionId)
        {
            var person = await Post<RasaPersonInquiryReply>("rasa/inquiry", new RasaPersonInquiryRequest
            {
                UserName = account.UserName,
                Password = account.Password,
                EconomicCode = account.EconomicCode,
                NationalCode = nationalCode
            }) ?? new RasaPersonInquiryReply { Error = NotConnected };
            return new WebServiceInsurance2Response
            {
                AdmissionId = admissionId,
                NationalCode = nationalCode,
                EconomicCode = account.EconomicCode,
                Error = person.IsSuccess ? "" : person.Error ?? NotConnected,
                FirstName = person.FirstName,
                LastName = person.LastName,
                FatherName = person.FatherName,
                BirthDate = person.BirthDate,
                PhoneNumber = person.PhoneNumber,
                Image = person.Image,
                MainInsuredNationalCode = person.MainInsuredNationalCode,
                InsurerCompanyName = person.InsurerCompanyName,
                PolicyNumber = person.PolicyNumber,
                PolicyStartDate = person.PolicyStartDate,
                PolicyEndDate = person.PolicyEndDate,
                ContractNumber = person.ContractNumber,
                ContractStatus = person.ContractStatus,
                FirstInsuranceCompany = person.FirstInsuranceCompany,
                CoverageName = person.CoverageName,
                CoverageRemainedAmount = person.CoverageRemainedAmount,
                FranchisePercent = person.FranchisePercent
            };
        }

        /// <summary>
        /// Posts the request and reads the answer, which a refusal carries too; null when the
        /// service could not be reached or did not answer in its shape.
        /// </summary>
        private async Task<T> Post<T>(string path, object body, JsonSerializerOptions options = null) where T : class
        {
            // The body is read whatever the status code, because refusals come in the same shape.
            // Without options, the web defaults apply (camelCase names, case-insensitive reading).
            // TaskCanceledException covers an HttpClient timeout, and any other exception type
            // reaches the caller.
            try
            {
                using var response = await httpClient.PostAsJsonAsync($"{_baseUrl}/{path}", body, options ?? JsonSerializerOptions.Web);
                return await response.Content.ReadFromJsonAsync<T>(options ?? JsonSerializerOptions.Web);
            }
            catch (Exception exception) when (exception is HttpRequestException or JsonException or NotSupportedException or TaskCanceledException)
            {
                return null;
            }
        }
    }
}
