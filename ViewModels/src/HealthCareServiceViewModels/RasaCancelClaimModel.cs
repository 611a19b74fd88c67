/*
 * RasaCancelClaimModel pairs a claim number and a cancel cause id and description with a user
 * name, password and economic code. IntroductionLetterResult holds a success flag and error
 * message plus the letter's claim number, dates, status name, cause and doctor name.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ViewModels.HealthCareServiceViewModels
{
    public class RasaCancelClaimModel
    {

        /// <summary>
        /// Sets every property except RasaCancelCause, which stays at its default.
        /// </summary>
        public RasaCancelClaimModel(string claimNumber, int cancelCauseId, string cancelCauseDescription,
            string userName, string password, string economicCode)

        {
            ClaimNumber = claimNumber;
            CancelCauseId = cancelCauseId;
            CancelCauseDescription = cancelCauseDescription;
            UserName = userName;
            Password = password;
            EconomicCode = economicCode;
        }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string EconomicCode { get; set; }
        public string ClaimNumber { get; set; }
        public int CancelCauseId { get; set; }

        public RasaCancelCause RasaCancelCause { get; set; }

        public string CancelCauseDescription { get; set; }

    }
    public class IntroductionLetterResult
    {
        public bool IsSuccess { get; set; }
        public string ErrorMessage { get; set; }
        /// <summary>
        /// These are public fields, not properties; serializers that read only properties, as
        /// System.Text.Json does by default, skip them.
        /// </summary>
        public string ClaimNumber;
        public DateTime IssueDate;
        public DateTime HospitalizationStartDate;
        public string LetterStatusName;
        public string HospitalizationCause;
        public string DoctorName;
    }
}
