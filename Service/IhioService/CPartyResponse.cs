using System.Text.Json;
using System.Text.Json.Serialization;

namespace Service.IhioService.CreateCPartySession.PartnerInfo
{
    /// <summary>
    /// The insurer's answer to a c-party session request: its code and message, the partner's
    /// info, and anything else as it comes.
    /// </summary>
    public class CPartyResponse : IHIO_hrx.Base.CPartyResponse
    {
        public CPartySessionInfo info { get; set; }
        [JsonExtensionData]
        public Dictionary<string, JsonElement> Fields { get; set; }
    }

    /// <summary>
    /// The partner behind a login; a session opened at once (no second step) carries its token.
    /// </summary>
    public class CPartySessionInfo
    {
        public bool isTwoStep { get; set; }
        public int partnerId { get; set; }
        public int cPartyId { get; set; }
        public string partnerName { get; set; }
        public string token { get; set; }
        public DateTime? expiration { get; set; }
    }
}
