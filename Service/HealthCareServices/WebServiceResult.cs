namespace Service.HealthCareServices
{
    /// <summary>
    /// The answer of a Rasa call (coverage, introduction letter, cost registration) as the
    /// admission screens read it. It also hands back the account and the session the call used,
    /// so that the next call of the same claim can send them again.
    /// </summary>
    public class WebServiceResult
    {
        public bool IsSuccess { get; set; }
        public string Error { get; set; }
        public string ClaimNumber { get; set; }
        /// <summary>
        /// What the policy still covers; -1 means no ceiling.
        /// </summary>
        public long CoverageRemainedAmount { get; set; }
        public int FranchisePercent { get; set; }
        public string ContractStatus { get; set; }
        public string ContractNumber { get; set; }
        public DateTime? PolicyStartDate { get; set; }
        public DateTime? PolicyEndDate { get; set; }
        public string MainInsuredNationalCode { get; set; }
        public string FirstInsuranceCode { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string EconomicCode { get; set; }
        public string sessionCode { get; set; }
    }
}
