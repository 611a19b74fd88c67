/*
 * Every public call goes through Send, which builds the URL from the base address, attaches an
 * optional JSON body and bearer token, and reads the JSON answer into the requested type. Most
 * calls first get a token from GetToken(false). GetToken reuses the token kept in the user's
 * session while it is unexpired; otherwise it logs in with the stored IHIO credentials and keeps
 * the new token. GetCPartySession and GetCpartySessionOtp also keep the token they receive. A
 * missing login is reported as an answer with resCode 0, not as an exception.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using Common;
using Common.Utilities;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Service.Contracts;
using Service.IhioService.CreateCPartySession.PartnerInfo;
using Service.IhioService.FetchCpartyPartners;
using Service.IhioService.FetchSubPartner;
using Service.IhioService.SamadResponse;
using Service.IhioService.SubscriptionResponse;
using ViewModels.Settings;

namespace Service.IhioService.IHIO_hrx
{
    /// <summary>
    /// Calls the insurer's web service at the address of the setting "Ihio:BaseUrl". The signed-in
    /// user's IHIO login and token come from IApplicationUserManager.GetUserSession, which also
    /// keeps a new token and its expiry in the user's session. An answer that can't be had (no
    /// connection, no JSON) is null.
    /// </summary>
    public class IhioRepository(HttpClient client, IConfiguration configuration, IApplicationUserManager userManager,
        IHttpContextAccessor accessor) : IIhioRepository
    {
        /// <summary>
        /// The message returned with resCode 0 whenever the user's session has no IHIO user name or
        /// password.
        /// </summary>
        private const string NoLogin = "نام کاربری و کلمه عبور سامانه سلامت برای کاربر ثبت نشده است";
        /// <summary>
        /// The trailing slash is removed so that "{_baseUrl}/{path}" contains exactly one slash
        /// between the two parts.
        /// </summary>
        private readonly string _baseUrl = configuration["Ihio:BaseUrl"]?.TrimEnd('/');

        public async Task<SubPartner> FetchSubPartner()
        {
            // If no token can be had, token?.info?.token is null and the request goes out without
            // an Authorization header.
            var token = await GetToken(false);
            return await Send<SubPartner>(HttpMethod.Get, "FetchSubPartner", null, token?.info?.token);
        }

        public async Task<CpartyPartners> FetchCparty(string id)
        {
            var token = await GetToken(false);
            // The id is URL-escaped, and a null id is sent as an empty value.
            return await Send<CpartyPartners>(HttpMethod.Get, $"FetchCparty?id={Uri.EscapeDataString(id ?? "")}", null, token?.info?.token);
        }

        public async Task<CPartyResponse> CreateCPartySession(string userName, string password)
        {
            // Sends the given credentials without a token and keeps nothing; GetCPartySession is
            // the path that stores the token it receives.
            return await Send<CPartyResponse>(HttpMethod.Post, "CreateCPartySession", new { userName, password });
        }

        public async Task<CPartyResponse> GetCPartySession()
        {
            var session = await UserSession();
            if (!HasLogin(session))
                return new CPartyResponse { resCode = 0, resMessage = NoLogin };
            var answer = await CreateCPartySession(session.IhioUserName, session.IhioPassword);
            // A token is kept only from a successful answer (resCode 1) that carries a non-empty
            // token; any other answer, null included, is returned unchanged.
            if (answer?.resCode == 1 && answer.info?.token.HasValue() == true)
                await KeepToken(answer.info.token, answer.info.expiration);
            return answer;
        }

        public async Task<CPartyResponse> GetCpartySessionOtp(string otp)
        {
            var session = await UserSession();
            if (!HasLogin(session))
                return new CPartyResponse { resCode = 0, resMessage = NoLogin };
            // Repeats the login with the user's one-time code; a successful token is kept in the
            // same way as in GetCPartySession.
            var answer = await Send<CPartyResponse>(HttpMethod.Post, "CPartySessionOtp",
                new { userName = session.IhioUserName, password = session.IhioPassword, otp });
            if (answer?.resCode == 1 && answer.info?.token.HasValue() == true)
                await KeepToken(answer.info.token, answer.info.expiration);
            return answer;
        }

        public async Task<TokenResponse> GetToken(bool renew)
        {
            var session = await UserSession();
            // The kept token is reused only when renew is false, a token is stored and its expiry
            // is later than the current UTC time, so IhioExpiration is compared as a UTC value.
            if (!renew && session != null && !session.IhioSessionId.IsNullOrEmpty() && session.IhioExpiration > DateTime.UtcNow)
                return new TokenResponse
                {
                    resCode = 1,
                    resMessage = "توکن معتبر است",
                    info = new TokenInfo { token = session.IhioSessionId, expiration = session.IhioExpiration }
                };
            if (!HasLogin(session))
                return new TokenResponse { resCode = 0, resMessage = NoLogin };
            // The kept token goes with the login: the service renews a live session without a
            // second step and drops the old token.
            var answer = await Send<TokenResponse>(HttpMethod.Post, "Token",
                new { userName = session.IhioUserName, password = session.IhioPassword, token = session.IhioSessionId });
            // Only a resCode of 1 is kept; any other answer, or null when the call failed, is
            // returned as it is.
            if (answer?.resCode == 1)
                await KeepToken(answer.info.token, answer.info.expiration);
            return answer;
        }

        public async Task<CpartyIdentification> GetCpartyIdentification()
        {
            var token = await GetToken(false);
            // A token failure is passed on as the identification answer, with the token response
            // attached so the caller can see why.
            if (token?.resCode != 1)
                return new CpartyIdentification { resCode = token?.resCode ?? 0, resMessage = token?.resMessage, TokenResponse = token };
            var answer = await Send<CpartySessionAnswer>(HttpMethod.Post, "CpartyIdentification", new { }, token.info.token);
            // Null here means the call itself failed, which the caller can tell apart from a
            // service answer that carries an error code.
            if (answer == null)
                return null;
            return new CpartyIdentification
            {
                resCode = answer.resCode,
                resMessage = answer.resMessage,
                TokenResponse = token,
                cpartySessionId = answer.info?.cpartySessionId
            };
        }

        /// <summary>
        /// Private shape of the CpartyIdentification answer, used only to read
        /// info.cpartySessionId.
        /// </summary>
        private class CpartySessionAnswer : Base.CPartyResponse
        {
            public CpartySessionInfo info { get; set; }
        }

        private class CpartySessionInfo
        {
            public string cpartySessionId { get; set; }
        }

        public async Task<CitizenSession> CitizenSessionOpenHRX(string token, string cpartySessionId, string nationalCode)
        {
            // The caller supplies the token and cparty session id, such as those from
            // GetCpartyIdentification's answer; no token lookup happens here.
            return await Send<CitizenSession>(HttpMethod.Post, "CitizenSession", new { cpartySessionId, nationalCode }, token);
        }

        public async Task<PatientInquiry> InquiryPatient(string nationalCode)
        {
            var token = await GetToken(false);
            return await Send<PatientInquiry>(HttpMethod.Get, $"InquiryPatient?nationalCode={Uri.EscapeDataString(nationalCode ?? "")}", null, token?.info?.token);
        }

        public async Task<SubscriptionReview> SubscriptionReview(string nationalCode, ComonEnums.IhioServiceOrDrugType type, string cpartyItemId, int qty, string code)
        {
            var token = await GetToken(false);
            return await Send<SubscriptionReview>(HttpMethod.Post, "SubscriptionReview",
                new { nationalCode, type = (int)type, cpartyItemId, qty, code }, token?.info?.token);
        }

        public async Task<Samad> RegisterReceptionSamad(string nationalCode, int partnerId, int cPartyId)
        {
            var token = await GetToken(false);
            return await Send<Samad>(HttpMethod.Post, "RegisterReceptionSamad", new { nationalCode, partnerId, cPartyId }, token?.info?.token);
        }

        /// <summary>
        /// The service answers with its code and message whatever the HTTP status.
        /// </summary>
        private async Task<T> Send<T>(HttpMethod method, string path, object body, string token = null) where T : class
        {
            using var request = new HttpRequestMessage(method, $"{_baseUrl}/{path}");
            if (body != null)
                request.Content = JsonContent.Create(body);
            if (!token.IsNullOrEmpty())
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            try
            {
                using var response = await client.SendAsync(request);
                // The status code is not checked before reading, so any status with a JSON body of
                // T's shape is returned as T.
                return await response.Content.ReadFromJsonAsync<T>();
            }
            catch (Exception e) when (e is HttpRequestException or JsonException or NotSupportedException)
            {
                return null;
            }
        }

        private async Task<UserSessionServiceViewmodel> UserSession()
        {
            var userId = accessor.HttpContext?.User.Identity?.GetUserId();
            // Without a signed-in user the session is null, so HasLogin fails and the callers
            // answer with NoLogin.
            return userId.IsNullOrEmpty() ? null : await userManager.GetUserSession(userId, null, null);
        }

        private static bool HasLogin(UserSessionServiceViewmodel session)
        {
            return session != null && !session.IhioUserName.IsNullOrEmpty() && !session.IhioPassword.IsNullOrEmpty();
        }

        private async Task KeepToken(string token, DateTime? expiration)
        {
            await userManager.GetUserSession(accessor.HttpContext?.User.Identity?.GetUserId(), expiration, token);
        }
    }
}
