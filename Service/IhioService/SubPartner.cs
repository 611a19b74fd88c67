using System.Text.Json;
using System.Text.Json.Serialization;

namespace Service.IhioService.FetchSubPartner
{
    /// <summary>
    /// The insurer's answer about this centre's sub-partners, passed on as it comes.
    /// </summary>
    public class SubPartner
    {
        [JsonExtensionData]
        public Dictionary<string, JsonElement> Fields { get; set; }
    }
}
