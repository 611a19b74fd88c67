/*
 * Repository contract for the terminal service: getting a token, receiving identifiers, starting
 * payments and inquiring on transactions. Most members are async, but Inquery is synchronous and
 * returns the raw RestSharp response.
 */
using RestSharp;
using SamanKish.Model;

namespace SamanKish.Repository;

public interface ISamankishRepository
{
    Task<SamankishPaymentViewmodel> StartPaymentAsync(string amount, long admissionId,string terminalId, string patientName = "");
    Task<SamankishPaymentViewmodel> InqueryAsync(string terminalId, string identifier, bool cancel = false);
    Task<IdentifierResponseModel> InqueryAsync(string terminalId, long admissionid);
    RestResponse Inquery(RequestInqueryModel model, string token, bool cancel = false);
    Task<SamankishPaymentViewmodel> StartPaymentAsync(PosTransActionData vm);
    Task<SamanKishToken> GetTokenAsync();
    Task<IdentifierResponseModel> ReciveIdentifier(string token);
}
