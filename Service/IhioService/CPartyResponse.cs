using System.Text.Json;
using System.Text.Json.Serialization;

namespace Service.IhioService.CreateCPartySession.PartnerInfo
{
    /// <summary>
    /// The insurer's answer to a c-party session request: its code and message, and the rest
    /// (the partner's info) as it comes.
    /// </summary>
    public class CPartyResponse
    {
        public int resCode { get; set; }
        public string resMessage { get; set; }
        [JsonExtensionData]
        public Dictionary<string, JsonElement> Fields { get; set; }
    }
}
