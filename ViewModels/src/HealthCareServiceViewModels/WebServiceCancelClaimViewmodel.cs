/*
 * Holds the data for cancelling one insurer claim: the claim number, an enum cause, a free-text
 * description, a title and the insurer identifier. It inherits from AdmissionDisableViewmodel.
 * Data annotations drive validation messages for the cause and description fields.
 */
using Entities.HIS;
using Entities.Person;
using Microsoft.AspNetCore.Http;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;
using ViewModels.HIS;


namespace ViewModels.HealthCareServiceViewModels
{
    public class WebServiceCancelClaimViewmodel : AdmissionDisableViewmodel
    {
        public WebServiceCancelClaimViewmodel() { }
        /// <summary>
        /// Sets five properties. ParentLocationId is not a parameter and stays 0 until assigned.
        /// </summary>
        public WebServiceCancelClaimViewmodel(string claimNumber, RasaCancelCause cancelCauseId, string cancelCauseDescription, string title, int insurerId)
        {
            this.ClaimNumber = claimNumber;
            this.CancelCauseId = cancelCauseId;
            this.CancelCauseDescription = cancelCauseDescription;
            this.Title = title;
            this.InsurerId = insurerId;
        }
        public string Title { get; set; }
        public string ClaimNumber { get; set; }
        public int InsurerId { get; set; }
        public int ParentLocationId { get; set; }
        [Required(ErrorMessage = "دلیل ابطال پرونده")]
        [Display(Name = "دلیل ابطال پرونده ؟")]
        public RasaCancelCause CancelCauseId { get; set; }
        /// <summary>
        /// The description must be present and at least 5 characters long. "abcd" fails MinLength,
        /// and null or empty fails Required instead.
        /// </summary>
        [Display(Name = "شرح ابطال پرونده؟ حداقل 5 کاراکتر بنویسید")]
        [Required(ErrorMessage = "توضیحات ابطال پرونده وارد نمایید")]
        [MinLength(5, ErrorMessage = "حداقل 5 کاراکتر وارد نمایید")]
        public string CancelCauseDescription { get; set; }
    }




}
