using Common;
using Service.IhioService.CreateCPartySession.PartnerInfo;
using Service.IhioService.FetchCpartyPartners;
using Service.IhioService.FetchSubPartner;
using Service.IhioService.SubscriptionResponse;

namespace Service.IhioService.IHIO_hrx
{
    /// <summary>
    /// The client of the insurer's (IHIO) web service. The members without a login in their
    /// arguments act for the signed-in user, with the IHIO login kept in the user's settings and
    /// the token kept in the user's session.
    /// </summary>
    public interface IIhioRepository
    {
        /// <summary>
        /// The sub-partners of the signed-in user's partner.
        /// </summary>
        Task<SubPartner> FetchSubPartner();

        /// <summary>
        /// The partners of the c-party with this id.
        /// </summary>
        Task<CpartyPartners> FetchCparty(string id);

        /// <summary>
        /// Opens a c-party session with this login; the answer carries the partner's info.
        /// </summary>
        Task<CPartyResponse> CreateCPartySession(string userName, string password);

        /// <summary>
        /// Opens a c-party session with the signed-in user's login and keeps its token; for a
        /// two-step login the service sends a one-time code instead (info.isTwoStep).
        /// </summary>
        Task<CPartyResponse> GetCPartySession();

        /// <summary>
        /// The second step of a two-step login: opens the session with the one-time code and keeps
        /// its token.
        /// </summary>
        Task<CPartyResponse> GetCpartySessionOtp(string otp);

        /// <summary>
        /// The signed-in user's token: the kept one while it lasts, else (and always with renew) a
        /// new one in place of the old.
        /// </summary>
        Task<TokenResponse> GetToken(bool renew);

        /// <summary>
        /// The user's token and a c-party session opened with it.
        /// </summary>
        Task<CpartyIdentification> GetCpartyIdentification();

        /// <summary>
        /// Opens a patient's session in a c-party session.
        /// </summary>
        Task<CitizenSession> CitizenSessionOpenHRX(string token, string cpartySessionId, string nationalCode);

        /// <summary>
        /// What the insurer knows of the patient with this national code.
        /// </summary>
        Task<PatientInquiry> InquiryPatient(string nationalCode);

        /// <summary>
        /// The insurer's price of qty of the c-party item (a service or a drug) for the patient.
        /// </summary>
        Task<SubscriptionReview> SubscriptionReview(string nationalCode, ComonEnums.IhioServiceOrDrugType type, string cpartyItemId, int qty, string code);

        /// <summary>
        /// Registers the patient's reception with the partner and c-party in SAMAD.
        /// </summary>
        Task<SamadResponse.Samad> RegisterReceptionSamad(string nationalCode, int partnerId, int cPartyId);
    }
}
