using System.Text.Json;
using System.Text.Json.Serialization;

namespace Service.IhioService.FetchCpartyPartners
{
    /// <summary>
    /// The insurer's answer about the partners of a c-party, passed on as it comes.
    /// </summary>
    public class CpartyPartners
    {
        [JsonExtensionData]
        public Dictionary<string, JsonElement> Fields { get; set; }
    }
}
