namespace Service.HealthCareServices.WsResultModels
{
    /// <summary>
    /// The account that the Rasa web service knows a centre by (the insurer's web-service user,
    /// password and economic code that InsurersLocations stores), sent with every request.
    /// </summary>
    public class RasaCredentials
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public string EconomicCode { get; set; }
    }

    /// <summary>
    /// What every answer of the Rasa web service carries: success, or the service's error text.
    /// </summary>
    public class RasaReply
    {
        public bool IsSuccess { get; set; }
        public string Error { get; set; }
    }

    /// <summary>
    /// Asks who the insured person with this national code is and what policy covers them.
    /// </summary>
    public class RasaPersonInquiryRequest : RasaCredentials
    {
        public string NationalCode { get; set; }
    }

    /// <summary>
    /// The insured person, their policy and their photo (Base64), as the inquiry answers them.
    /// </summary>
    public class RasaPersonInquiryReply : RasaReply
    {
        public string NationalCode { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string FatherName { get; set; }
        public DateTime? BirthDate { get; set; }
        public int Gender { get; set; }
        public string PhoneNumber { get; set; }
        public string Image { get; set; }
        public string MainInsuredNationalCode { get; set; }
        public string InsurerCompanyName { get; set; }
        public string PolicyNumber { get; set; }
        public DateTime? PolicyStartDate { get; set; }
        public DateTime? PolicyEndDate { get; set; }
        public string ContractNumber { get; set; }
        public string ContractStatus { get; set; }
        public string FirstInsuranceCompany { get; set; }
        public string CoverageName { get; set; }
        public long CoverageRemainedAmount { get; set; }
        public int FranchisePercent { get; set; }
    }

    /// <summary>
    /// Asks what the policy of this person still covers for a service and opens the session that
    /// the cost registration and the introduction letter then name.
    /// </summary>
    public class RasaCoverageRequest : RasaCredentials
    {
        public string NationalCode { get; set; }
        public string InsuranceCode { get; set; }
        public string LocationCode { get; set; }
        public string RasaServiceCode { get; set; }
        public string RegisterationNo { get; set; }
        public int RequestType { get; set; }
        public long TotalAmount { get; set; }
        public long FranchiseAmount { get; set; }
        public long FirstCoverAmount { get; set; }
        public long InsuredAmount { get; set; }
        public long CoveredAmount { get; set; }
    }

    public class RasaCoverageReply : RasaReply
    {
        public string SessionCode { get; set; }
        public string ContractNumber { get; set; }
        public string ContractStatus { get; set; }
        public DateTime? PolicyStartDate { get; set; }
        public DateTime? PolicyEndDate { get; set; }
        public string MainInsuredNationalCode { get; set; }
        public string FirstInsuranceCode { get; set; }
        /// <summary>
        /// -1 means the policy has no ceiling.
        /// </summary>
        public long CoverageRemainedAmount { get; set; }
        public int FranchisePercent { get; set; }
    }

    /// <summary>
    /// Registers the cost of an admission's services as a claim, in the session a coverage
    /// inquiry opened.
    /// </summary>
    public class RasaClaimRequest : RasaCredentials
    {
        public string SessionCode { get; set; }
        public string NationalCode { get; set; }
        public string ContractNumber { get; set; }
        public string FirstInsuranceCode { get; set; }
        public string RegisterationNo { get; set; }
        public int RequestType { get; set; }
        public long TotalAmount { get; set; }
        public long FranchiseAmount { get; set; }
        public long FirstCoverAmount { get; set; }
        public long InsuredAmount { get; set; }
        public long CoveredAmount { get; set; }
        public List<RasaClaimItem> Items { get; set; } = [];
    }

    /// <summary>
    /// One service of the claim.
    /// </summary>
    public class RasaClaimItem
    {
        public string ServiceCode { get; set; }
        public string ServiceName { get; set; }
        public decimal Qty { get; set; }
        public long TotalAmount { get; set; }
        public long PayAmount { get; set; }
    }

    public class RasaClaimReply : RasaReply
    {
        public string ClaimNumber { get; set; }
    }
}
