/*
 * Calls the PC-POS payment REST service through RestSharp. A bearer token comes from a
 * password-grant form post to the identity host; then a transaction identifier is requested, a
 * payment is started on a terminal with a receipt footer, and transaction state is queried by
 * identifier or by admission id. The string-amount StartPaymentAsync runs the token, identifier
 * and payment steps itself, while the PosTransActionData overload expects the caller to supply
 * token and identifier. Every call builds a new RestClient against one of two base URLs read once
 * in the constructor. Replies are parsed from response.Content with System.Text.Json rather than
 * taken from RestSharp's typed Data.
 */
using Common;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using RestSharp;
using SamanKish.Model;
using SamanKish.Repository;
using System.Net;
using System.Text.Json;
using static System.Net.WebRequestMethods;

namespace SamanKish.Repository
{
    public class SamanKishRepository : ISamankishRepository, ITransientDependency
    {
        /// <summary>
        /// Assigned from the injected logger in the constructor; error branches write the response
        /// body, exception and message through it.
        /// </summary>
        public ILogger<SamanKishRepository> _Logger { get; set; }

        // The service's addresses: the settings SamanKish:IdentityUrl and SamanKish:PcPosUrl, else Saman's own.
        private readonly string _identityUrl;
        private readonly string _pcPosUrl;

        /// <summary>
        /// ?? replaces only a missing setting; a setting that is present but empty is used as the
        /// base URL as it stands.
        /// </summary>
        public SamanKishRepository(ILogger<SamanKishRepository> Logger, IConfiguration configuration)
        {

            _Logger = Logger;
            _identityUrl = configuration["SamanKish:IdentityUrl"] ?? "https://idn.seppay.ir";
            _pcPosUrl = configuration["SamanKish:PcPosUrl"] ?? "https://cpcpos.seppay.ir";

        }

        /// <summary>
        /// Returns the parsed token only on HTTP 200. Any other status, including a transport
        /// failure where StatusCode is 0, is logged and yields null, which the callers here test
        /// for before reading access_token.
        /// </summary>
        public async Task<SamanKishToken> GetTokenAsync()
        {

            var options = new RestClientOptions(_identityUrl);
            var client = new RestClient(options);
            var request = new RestRequest("/connect/token", Method.Post);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("Authorization", "Basic <client-credentials>");
            var body = @"grant_type=password&username=<username>&password=<password>&scope=SepCentralPcPos openid";
            // The string is sent verbatim as the request body under the form content type, so it
            // must already be in key=value&key=value form.
            request.AddParameter("application/x-www-form-urlencoded", body, ParameterType.RequestBody);
            RestResponse<SamanKish.Model.SamanKishToken> response = await client.ExecuteAsync<SamanKish.Model.SamanKishToken>(request);
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                // System.Text.Json with default options matches names in exact case, which is why
                // SamanKishToken keeps snake_case property names.
                return System.Text.Json.JsonSerializer.Deserialize<SamanKish.Model.SamanKishToken>(response.Content);

            }
            _Logger.LogError("SamanKish Token Error : " + response.Content + " ErrorException : " + response.ErrorException + " ErrorMessage : " + response.ErrorMessage);

            return null;
        }

        /// <summary>
        /// Posts an empty body with only the bearer token and returns the reply whose
        /// Data.Identifier StartPaymentAsync sends on. Unlike GetTokenAsync, it accepts any reply
        /// RestSharp marks successful as well as a 200; other replies are logged and give null.
        /// </summary>
        public async Task<IdentifierResponseModel> ReciveIdentifier(string token)
        {

            var options = new RestClientOptions(_pcPosUrl);
            var client = new RestClient(options);
            var request = new RestRequest("/v1/PcPosTransaction/ReciveIdentifier", Method.Post);
            request.AddHeader("Authorization", "bearer " + token);
            RestResponse<IdentifierResponseModel> response = await client.ExecuteAsync<IdentifierResponseModel>(request);
            if (response.StatusCode == System.Net.HttpStatusCode.OK || response.IsSuccessful)
            {
                return System.Text.Json.JsonSerializer.Deserialize<IdentifierResponseModel>(response.Content);

            }
            _Logger.LogError("SamanKish ReciveIdentifier Error : " + response.Content + " ErrorException : " + response.ErrorException + " ErrorMessage : " + response.ErrorMessage);

            return null;
        }

        /// <summary>
        /// Gets a new token, then a new identifier, then sends StartPayment. The admission id
        /// serves both as ResNum and as the printed item, with the patient name as that item's
        /// value. Returns null only when the token or identifier step gave null; once the payment
        /// request is sent, the parsed reply is returned even if the failure branch logged.
        /// </summary>
        public async Task<SamankishPaymentViewmodel> StartPaymentAsync(string amount, long admissionId, string terminalId, string patientName="")
        {

            SamanKish.Model.SamanKishToken tokenResult = await GetTokenAsync();
            if (tokenResult!=null)
            {
                SamanKish.Model.IdentifierResponseModel identifierResult = new SamanKish.Model.IdentifierResponseModel();
                identifierResult = await ReciveIdentifier(tokenResult.access_token);
                // Only null is tested here; the reply's IsSuccess and ErrorCode are not read
                // before Data.Identifier is used.
                if (identifierResult!=null)
                {
                    var options = new RestClientOptions(_pcPosUrl);
                    var client = new RestClient(options);
                    var request = new RestRequest("/v1/PcPosTransaction/StartPayment", Method.Post);
                    request.AddHeader("Content-Type", "application/json");
                    request.AddHeader("Authorization", "bearer " + tokenResult.access_token);
                    var printitems = new List<SamanKish.Model.PrintItem>();
                    printitems.Add(new SamanKish.Model.PrintItem()
                    {
                        Item = admissionId.ToString(),
                        Value = patientName,
                        Alignment = Model.Alignment.Center,
                        ReceiptType = Model.ReceiptType.Customer
                    });
                    // The footer text embeds the admission id, e.g. admission 1234 gives "TaltaVan
                    // 1234".
                    var fotter = new SamanKish.Model.UserNotifiable($"TaltaVan {admissionId}", printitems);
                    // Written with Newtonsoft, so Newtonsoft attributes on
                    // SendRequestTransactionModel set the wire names. The arguments run terminal,
                    // amount, ResNum, identifier, footer, the same order as in the other overload.
                    var body = Newtonsoft.Json.JsonConvert.SerializeObject(new SamanKish.Model.SendRequestTransactionModel(
                        terminalId, amount, admissionId.ToString(), identifierResult.Data.Identifier, fotter
                        ));
                    request.AddParameter("application/json", body, ParameterType.RequestBody);
                    RestResponse<SamanKish.Model.SamankishPaymentViewmodel> response = await client.ExecuteAsync<SamanKish.Model.SamankishPaymentViewmodel>(request);

                    // Any one of three signs triggers the log: IsSuccessful false, a status other
                    // than 200, or a transport that did not complete. The branch only logs and
                    // then falls through to parsing.
                    if (!response.IsSuccessful || response?.StatusCode!= System.Net.HttpStatusCode.OK || response.ResponseStatus != ResponseStatus.Completed)
                    {
                        _Logger.LogError($"SamanKish StartPaymentAsync Error => TermialId :{terminalId}"+ " ResponseStatus :  " + response.ResponseStatus + " ErrorException : " + response.ErrorException + " ErrorMessage : " + response.ErrorMessage + "  Content : " + response.Content);

                    }
                    return System.Text.Json.JsonSerializer.Deserialize<SamanKish.Model.SamankishPaymentViewmodel>(response.Content);


                }

            }
            return null;


        }

        /// <summary>
        /// Same StartPayment call, but token and identifier come from vm, so no token or identifier
        /// request is made. A null in either gives null. vm.ResNum is sent as ResNum and printed
        /// after the patient name with no separator: PatientName "A" and ResNum "55" print "AId:55
        /// ".
        /// </summary>
        public async Task<SamankishPaymentViewmodel> StartPaymentAsync(PosTransActionData vm)
        {
            var token = vm.Token;
            if (token!=null)
            {
                var identifier = vm.Identifire;
                if (identifier!=null)
                {

                    var options = new RestClientOptions(_pcPosUrl);
                    var client = new RestClient(options);
                    var request = new RestRequest("/v1/PcPosTransaction/StartPayment", Method.Post);
                    request.AddHeader("Content-Type", "application/json");
                    request.AddHeader("Authorization", "bearer " + token);
                    var printitems = new List<SamanKish.Model.PrintItem>();
                    printitems.Add(new SamanKish.Model.PrintItem()
                    {
                        Item = "TaltaVan.ir",
                        Value = vm.PatientName + "Id:" + vm.ResNum+" ",
                        Alignment = Model.Alignment.Center,
                        ReceiptType = Model.ReceiptType.Customer
                    });
                    // The footer text is fixed here, whereas the other overload puts the admission
                    // id into it.
                    var fotter = new SamanKish.Model.UserNotifiable("TaltaVan.ir", printitems);
                    var body = Newtonsoft.Json.JsonConvert.SerializeObject(new SamanKish.Model.SendRequestTransactionModel(
                        vm.TerminalID, vm.Amount, vm.ResNum, identifier, fotter
                        ));


                    request.AddParameter("application/json", body, ParameterType.RequestBody);
                    RestResponse<SamanKish.Model.SamankishPaymentViewmodel> response = await client.ExecuteAsync<SamanKish.Model.SamankishPaymentViewmodel>(request);
                    if (!response.IsSuccessful || response?.StatusCode != System.Net.HttpStatusCode.OK || response.ResponseStatus != ResponseStatus.Completed)
                    {
                        _Logger.LogError($"SamanKish StartPaymentAsync(PosTransActionData vm) Error => TerminalId :{vm.TerminalID}"+ " AdmissionId : " + vm.ResNum, " ResponseStatus :  " + response.ResponseStatus + " ErrorException : " + response.ErrorException + " ErrorMessage : " + response.ErrorMessage + "  Content : " + response.Content);

                    }
                    // Deserialized after the status check, so a failure is logged before an empty
                    // or non-JSON body is parsed.
                    var result = System.Text.Json.JsonSerializer.Deserialize<SamanKish.Model.SamankishPaymentViewmodel>(response.Content);

                    return result;



                }
            }
            return null;
        }

        /// <summary>
        /// Fetches a fresh token and queries one transaction by identifier, passing cancel through
        /// as CancelPendingRequest. The reply is parsed and returned with no status check or
        /// logging.
        /// </summary>
        public async Task<SamankishPaymentViewmodel> InqueryAsync(string terminalId, string identifier, bool cancel = false)
        {
            SamanKish.Model.SamanKishToken tokenResult = await GetTokenAsync();


            var options = new RestClientOptions(_pcPosUrl);
            var client = new RestClient(options);
            var request = new RestRequest("/v1/PcPosTransaction/Inquery", Method.Post);
            request.AddHeader("Content-Type", "application/json");
            // GetTokenAsync returns null on failure, and this method then returns null.
            if (tokenResult == null)
            {
                return null;
            }
            request.AddHeader("Authorization", "bearer " + tokenResult.access_token);
            // The token goes out twice: in the Authorization header and in the body's
            // access_token.
            var body = Newtonsoft.Json.JsonConvert.SerializeObject(new SamanKish.Model.RequestInqueryModel
            {
                TerminalID = terminalId,
                Identifier = identifier,
                CancelPendingRequest = cancel,
                access_token = tokenResult.access_token
            });
            request.AddParameter("application/json", body, ParameterType.RequestBody);
            RestResponse<SamanKish.Model.SamankishPaymentViewmodel> response = await client.ExecuteAsync<SamanKish.Model.SamankishPaymentViewmodel>(request);


            return System.Text.Json.JsonSerializer.Deserialize<SamanKish.Model.SamankishPaymentViewmodel>(response.Content);
        }

        /// <summary>
        /// Queries by ResNum, set to the admission id as text, instead of by identifier, and never
        /// asks to cancel a pending request. The reply is read as an IdentifierResponseModel, so
        /// transaction details arrive in Data.
        /// </summary>
        public async Task<IdentifierResponseModel> InqueryAsync(string terminalId, long admissionid)
        {
            SamanKish.Model.SamanKishToken tokenResult = await GetTokenAsync();
            if (tokenResult == null)
            {
                return null;
            }


            var options = new RestClientOptions(_pcPosUrl);
            var client = new RestClient(options);
            var request = new RestRequest("/v1/PcPosTransaction/Inquery", Method.Post);
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Authorization", "bearer " + tokenResult.access_token);
            var body = Newtonsoft.Json.JsonConvert.SerializeObject(new SamanKish.Model.RequestInqueryModelInquiry
            {
                TerminalID = terminalId,
                ResNum = admissionid.ToString(),
                CancelPendingRequest = false
            });
            request.AddParameter("application/json", body, ParameterType.RequestBody);
            RestResponse<IdentifierResponseModel> response = await client.ExecuteAsync<IdentifierResponseModel>(request);

            // A null body, or one containing the lowercase tag "<html>", is logged and yields null
            // instead of reaching the JSON parser. Any other body is parsed whatever the status
            // code.
            if (response.Content == null || response.Content.Contains("<html>"))
            {
                _Logger.LogError($"SamanKish InqueryAsync Error => TerminalId :{terminalId}" +  " AdmissionId : " + admissionid.ToString(), " ResponseStatus :  " + response.ResponseStatus + " ErrorException : " + response.ErrorException + " ErrorMessage : " + response.ErrorMessage + "  Content : " + response.Content);



                return null;
            }

            return System.Text.Json.JsonSerializer.Deserialize<IdentifierResponseModel>(response.Content);
        }


        /// <summary>
        /// Synchronous inquiry that gets its own token by blocking on the Result of GetTokenAsync.
        /// From model only TerminalID and Identifier are copied; the cancel argument, not
        /// model.CancelPendingRequest, sets the flag. The raw RestResponse is returned unparsed.
        /// </summary>
        public RestResponse Inquery(SamanKish.Model.RequestInqueryModel model, string token, bool cancel = false)
        {
            Task<SamanKish.Model.SamanKishToken> tokenResultTask = GetTokenAsync();


            var options = new RestClientOptions(_pcPosUrl);
            var client = new RestClient(options);
            var request = new RestRequest("/v1/PcPosTransaction/Inquery", Method.Post);
            request.AddHeader("Content-Type", "application/json");
            // If the token fetch gave null, ?. leaves the header as "bearer " with nothing after
            // it and access_token null, and the request is still sent.
            request.AddHeader("Authorization", "bearer " + tokenResultTask.Result?.access_token);
            var body = Newtonsoft.Json.JsonConvert.SerializeObject(new SamanKish.Model.RequestInqueryModel
            {
                TerminalID = model.TerminalID,
                Identifier = model.Identifier,
                CancelPendingRequest = cancel,
                access_token = tokenResultTask.Result?.access_token
            });
            request.AddParameter("application/json", body, ParameterType.RequestBody);

            // By default RestSharp records transport errors on the returned response
            // (ResponseStatus, ErrorException) rather than throwing, so callers read those fields.
            return client.Execute(request);


        }

    }

}
