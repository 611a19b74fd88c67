using System.Net.Http.Json;
using Microsoft.Extensions.Configuration;
using Service.IhioService.CreateCPartySession.PartnerInfo;
using Service.IhioService.FetchCpartyPartners;
using Service.IhioService.FetchSubPartner;

namespace Service.IhioService.IHIO_hrx
{
    /// <summary>
    /// Calls the insurer's web service at the address of the setting "Ihio:BaseUrl".
    /// </summary>
    public class IhioRepository(HttpClient client, IConfiguration configuration) : IIhioRepository
    {
        private readonly string _baseUrl = configuration["Ihio:BaseUrl"]?.TrimEnd('/');

        public async Task<SubPartner> FetchSubPartner()
        {
            return await client.GetFromJsonAsync<SubPartner>($"{_baseUrl}/FetchSubPartner");
        }

        public async Task<CpartyPartners> FetchCparty(string id)
        {
            return await client.GetFromJsonAsync<CpartyPartners>($"{_baseUrl}/FetchCparty?id={Uri.EscapeDataString(id ?? "")}");
        }

        public async Task<CPartyResponse> CreateCPartySession(string userName, string password)
        {
            var response = await client.PostAsJsonAsync($"{_baseUrl}/CreateCPartySession", new { userName, password });
            return await response.Content.ReadFromJsonAsync<CPartyResponse>();
        }
    }
}
