/*
 * Data shapes for the PC-POS payment service: request bodies for starting and querying a payment,
 * and reply envelopes with an IsSuccess/ErrorCode/ErrorDescription header around a Data record for
 * one transaction. The repository writes request bodies with Newtonsoft and parses replies with
 * System.Text.Json using default options. JsonProperty attributes here therefore affect only
 * outgoing JSON, and reply properties must match the service's JSON names in exact case.
 * IdentifierResponseModelx repeats IdentifierResponseModel member for member. ResponseModelx
 * differs from ResponseModel only in typing Data as object.
 */
using Newtonsoft.Json;

namespace SamanKish.Model
{
    /// <summary>
    /// ErrorDescription is a string, so under System.Text.Json only a JSON string or null parses
    /// into it. Any other value fails the whole parse, unlike IdentifierResponseModel.
    /// </summary>
    public class ResponseModel
    {
        public bool IsSuccess { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorDescription { get; set; }
        public Data Data { get; set; }
    }
    public class DataIdentifier
    {
        public string Identifier { get; set; }
    }
    /// <summary>
    /// Reply of ReciveIdentifier and of the admission-id InqueryAsync; StartPaymentAsync reads the
    /// transaction identifier from Data.Identifier. ErrorDescription is object, so any JSON value
    /// parses, and System.Text.Json stores it as a JsonElement.
    /// </summary>
    public class IdentifierResponseModel
    {
        public bool IsSuccess { get; set; }
        public int ErrorCode { get; set; }
        public object ErrorDescription { get; set; }
        public Data Data { get; set; }
    }
    /// <summary>
    /// One transaction as the service reports it. CreateOn must be ISO 8601 text for
    /// System.Text.Json to read it. AccountType and TransactionType are strings here but ints in
    /// SamankishPaymentViewmodel.
    /// </summary>
    public class Data
    {
        public string Identifier { get; set; }
        public string TerminalID { get; set; }
        public string TransactionType { get; set; }
        public string AccountType { get; set; }
        public DateTime CreateOn { get; set; }
        public string CreateBy { get; set; }
        public string ResponseCode { get; set; }
        public string ResponseDescription { get; set; }
        public string TraceNumber { get; set; }
        public string ResNum { get; set; }
        public string RRN { get; set; }
        public int State { get; set; }
        public string StateDescription { get; set; }
        public string Amount { get; set; }
        public string AffectiveAmount { get; set; }
        public string PosAppVersion { get; set; }
        public string PosProtocolVersion { get; set; }
        public string CardHashNumber { get; set; }
        public string CardMaskNumber { get; set; }
    }
    /// <summary>
    /// Inquiry by Identifier. InqueryAsync also copies the bearer token into access_token, so the
    /// token travels in both the header and the body.
    /// </summary>
    public class RequestInqueryModel
    {
        public string TerminalID { get; set; }
        public string Identifier { get; set; }
        public string RRN { get; set; }
        public string ResNum { get; set; }
        public bool CancelPendingRequest { get; set; }
        public string access_token { get; set; }
    }
    /// <summary>
    /// Inquiry keyed by ResNum instead of Identifier; the admission-id InqueryAsync fills ResNum
    /// with the admission id as text.
    /// </summary>
    public class RequestInqueryModelInquiry
    {
        public string TerminalID { get; set; }
        public string ResNum { get; set; }
        public bool CancelPendingRequest { get; set; }
    }
    public class PrintItemx
    {
        public object Item { get; set; }
        public object Value { get; set; }
        public int Alignment { get; set; }
        public int ReceiptType { get; set; }
    }

    public class UserNotifiablex
    {
        public object FooterMessage { get; set; }
        public List<PrintItem> PrintItems { get; set; }
    }

    /// <summary>
    /// Mixes request fields with the reply envelope. StartPaymentAsync and the identifier-based
    /// InqueryAsync parse replies into it, so members absent from a reply keep their defaults:
    /// null, 0 or false.
    /// </summary>
    public class SamankishPaymentViewmodel
    {
        public SamankishPaymentViewmodel()
        {

        }

        public string TerminalID { get; set; }
        public string Amount { get; set; }
        public int AccountType { get; set; }
        public string ResNum { get; set; }
        public string Identifier { get; set; }
        public UserNotifiable userNotifiable { get; set; }
        public int TransactionType { get; set; }
        public bool IsSuccess { get; set; }
        public System.Net.HttpStatusCode StatusCode { get; set; }
        public int ErrorCode { get; set; } 
        public string ErrorDescription { get; set; } 
        public Data Data { get; set; }


    }

    public class SamankishPaymentViewmodel2
    {
        public SamankishPaymentViewmodel2()
        {

        }

        public SamankishPaymentViewmodel2(IdentifierResponseModel responseModel)
        {
            ResponseModel = responseModel;
        }

        /// <summary>
        /// These names reach Newtonsoft output only. They turn TerminalId into "TerminalID" and
        /// UserNotifiable into "userNotifiable"; the other names equal their properties.
        /// </summary>
        [JsonProperty("TerminalID")]
        public string TerminalId { get; set; }

        [JsonProperty("Amount")]
        public string Amount { get; set; }

        [JsonProperty("AccountType")]
        public long AccountType { get; set; }

        [JsonProperty("ResNum")]
        public long ResNum { get; set; }

        [JsonProperty("Identifier")]
        public string Identifier { get; set; }

        [JsonProperty("userNotifiable")]
        public UserNotifiable UserNotifiable { get; set; }

        [JsonProperty("TransactionType")]
        public int TransactionType { get; set; }

        public IdentifierResponseModel ResponseModel { get; set; }
    }
    public class UserNotifiable2
    {
        [JsonProperty("FooterMessage")]
        public object FooterMessage { get; set; }

        [JsonProperty("PrintItems")]
        public List<PrintItem> PrintItems { get; set; }
    }
    public class PrintItem2
    {
        [JsonProperty("Item")]
        public object Item { get; set; }

        [JsonProperty("Value")]
        public object? Value { get; set; }

        [JsonProperty("Alignment")]
        public long Alignment { get; set; }

        [JsonProperty("ReceiptType")]
        public long ReceiptType { get; set; }
    }

    /// <summary>
    /// Newtonsoft converter for long and long? that carries numbers as JSON strings. Reading "1234"
    /// gives 1234L, and writing 1234L emits "1234". A JSON null reads as null, and text that
    /// long.TryParse rejects, such as "12a", throws.
    /// </summary>
    internal class ParseStringConverter : JsonConverter
    {
        public override bool CanConvert(Type t) => t == typeof(long) || t == typeof(long?);

        public override object? ReadJson(JsonReader reader, Type t, object? existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null) return null;
            var value = serializer.Deserialize<string>(reader);
            long l;
            if (long.TryParse(value, out l))
            {
                return l;
            }
            throw new Exception("Cannot unmarshal type long");
        }

        /// <summary>
        /// A null value is written as JSON null, not as a string.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object? untypedValue, JsonSerializer serializer)
        {
            if (untypedValue == null)
            {
                serializer.Serialize(writer, null);
                return;
            }
            var value = (long)untypedValue;
            serializer.Serialize(writer, value.ToString());
            return;
        }
    }
    /// <summary>
    /// Token endpoint reply. access_token, expires_in and token_type keep the OAuth 2.0 response
    /// field names so exact-case parsing fills them.
    /// </summary>
    public class SamanKishToken
    {
        public SamanKishToken()
        {

        }
        public SamanKishToken(string error, string error_description)
        {
            Error = error;
            ErrorDescription = error_description;
        }
        public string access_token { get; set; }
        public int expires_in { get; set; }
        public string token_type { get; set; }
        public string Error { get; set; } 
        public string ErrorDescription { get; set; }
    }

    public class IdentifierResponseModelx
    {
        public bool IsSuccess { get; set; }
        public int ErrorCode { get; set; }
        public object ErrorDescription { get; set; }
        public Data Data { get; set; }
    }
    public class ResponseModelx
    {
        public bool IsSuccess { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorDescription { get; set; }
        public object Data { get; set; }
    }
    public class RequestInqueryViewmodel
    {
        public string Identifier { get; set; }
    }
}
