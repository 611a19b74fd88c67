namespace Service.BmiHealthService
{
    /// <summary>
    /// The account that Bank Melli's (Jafam) claim service knows a centre by: the insurer's
    /// web-service economic code, user and password that InsurersLocations stores, and the kind of
    /// centre (BmiLocationCode) the prescriptions come from. Every call of IBmiRepository sends it.
    /// </summary>
    public class ApiClient(string economicCode, string userName, string password, int locationCode, int timeoutSeconds = 0)
    {
        public string EconomicCode { get; } = economicCode;
        public string UserName { get; } = userName;
        public string Password { get; } = password;
        public int LocationCode { get; } = locationCode;
        /// <summary>
        /// How long a call may take; 0 leaves the HTTP client's own timeout.
        /// </summary>
        public int TimeoutSeconds { get; } = timeoutSeconds;
    }
}
