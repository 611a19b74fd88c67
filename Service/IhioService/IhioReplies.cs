namespace Service.IhioService.IHIO_hrx.Base
{
    /// <summary>
    /// What every answer of the insurer's web service carries: a code (1 = done) and a message.
    /// </summary>
    public class CPartyResponse
    {
        public int resCode { get; set; }
        public string resMessage { get; set; }
    }
}

namespace Service.IhioService.IHIO_hrx
{
    using Service.IhioService.IHIO_hrx.Base;

    /// <summary>
    /// The signed-in user's token for the insurer's service.
    /// </summary>
    public class TokenResponse : CPartyResponse
    {
        public TokenInfo info { get; set; }
    }

    public class TokenInfo
    {
        public string token { get; set; }
        public DateTime? expiration { get; set; }
    }

    /// <summary>
    /// The user's token and the c-party session opened with it; the code and message tell why
    /// there is none.
    /// </summary>
    public class CpartyIdentification : CPartyResponse
    {
        public TokenResponse TokenResponse { get; set; }
        public string cpartySessionId { get; set; }
    }

    /// <summary>
    /// A patient's (citizen's) session opened in a c-party session.
    /// </summary>
    public class CitizenSession : CPartyResponse
    {
        public CitizenInfo info { get; set; }
    }

    public class CitizenInfo
    {
        public string citizenSessionId { get; set; }
        public string nationalCode { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
    }

    /// <summary>
    /// What the insurer knows of a patient: the person, the insurance and the SAMAD receptions
    /// registered for the national code.
    /// </summary>
    public class PatientInquiry : CPartyResponse
    {
        public PatientInquiryInfo info { get; set; }
    }

    public class PatientInquiryInfo
    {
        public string nationalCode { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string gender { get; set; }
        public string birthDate { get; set; }
        public string insuranceBox { get; set; }
        public List<string> samadCodes { get; set; }
    }
}

namespace Service.IhioService.SubscriptionResponse
{
    using Service.IhioService.IHIO_hrx.Base;

    /// <summary>
    /// The insurer's price of a service or drug for a patient and the messages that go with it.
    /// </summary>
    public class SubscriptionReview : CPartyResponse
    {
        public SubscriptionInfo info { get; set; }
    }

    public class SubscriptionInfo
    {
        public SubscriptionPrice price { get; set; }
        public List<ResultMessage> resultMessage { get; set; }
    }

    public class SubscriptionPrice
    {
        public CalculatedPrice calculated { get; set; }
    }

    public class CalculatedPrice
    {
        public decimal total { get; set; }
        public decimal orgAmount { get; set; }
        public decimal orgSharePercentage { get; set; }
        public decimal insuredAmount { get; set; }
        public int maxSupportCoveredCount { get; set; }
    }

    public class ResultMessage
    {
        public string type { get; set; }
        public string text { get; set; }
    }
}

namespace Service.IhioService.SamadResponse
{
    using Service.IhioService.IHIO_hrx.Base;

    /// <summary>
    /// A reception registered in SAMAD and its SAMAD code.
    /// </summary>
    public class Samad : CPartyResponse
    {
        public SamadInfo info { get; set; }
    }

    public class SamadInfo
    {
        public string samadCode { get; set; }
    }
}
