namespace ViewModels.HIS
{
    /// <summary>
    /// What a close of many admissions' accounts at once covered, as its log entry names it.
    /// </summary>
    public enum InpatientAdmissionsTypeForLogClosemulti
    {
        /// <summary>
        /// The inpatients of a ward.
        /// </summary>
        InpatientByLocation = 1,
    }
}
