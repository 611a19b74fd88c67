using Service.IhioService.CreateCPartySession.PartnerInfo;
using Service.IhioService.FetchCpartyPartners;
using Service.IhioService.FetchSubPartner;

namespace Service.IhioService.IHIO_hrx
{
    /// <summary>
    /// The client of the insurer's (IHIO) web service.
    /// </summary>
    public interface IIhioRepository
    {
        Task<SubPartner> FetchSubPartner();

        /// <summary>
        /// The partners of the c-party with this id.
        /// </summary>
        Task<CpartyPartners> FetchCparty(string id);

        /// <summary>
        /// Opens a c-party session with this login; the answer carries the partner's info.
        /// </summary>
        Task<CPartyResponse> CreateCPartySession(string userName, string password);
    }
}
