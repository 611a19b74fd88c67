/*
 * Holds the data for rejecting a help-desk request: the refer and request IDs, the RequestWard
 * entity, the request title and a required description, plus the originating
 * HelpDeskCreateViewModel. Of these, only RequestDescription carries validation.
 */
using Common;
using Entities.HelpDesk;
using System.ComponentModel.DataAnnotations;

namespace ViewModels.HelpDesk
{
    public class RequestWardRejectViewModel : ViewModels.CommonViewModels.CommonViewmodel
    {
        public RequestWardRejectViewModel()
        {
        }
        /// <summary>
        /// Only stores the reference; RequestWardID and RequestTitle are not copied from it, so
        /// they stay at their defaults unless set separately.
        /// </summary>
        public RequestWardRejectViewModel(HelpDeskCreateViewModel request)
        {
            this.Request = request;
        }

        [Display(Name = "شناسه")]
        public int ReferID { get; set; }

        [Display(Name = "شناسه درخواست")]
        public int RequestWardID { get; set; }

        public RequestWard RequestWard { get; set; }

        [Display(Name = "عنوان")]
        public string RequestTitle { get; set; }

        /// <summary>
        /// The only required input here, so a reject cannot pass validation without a description.
        /// </summary>
        [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
        [Display(Name = "توضیحات")]
        public string RequestDescription { get; set; }

        public HelpDeskCreateViewModel Request { get; set; }
    }
}
