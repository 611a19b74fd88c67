/*
 * Form model for taking over one help-desk referral. It wraps the original request and collects
 * the description, the performer and role identifiers, and flags for completion and for changing
 * the performer. The task-work fields carry no attributes, so they pass validation whatever they
 * hold.
 */
using System.ComponentModel.DataAnnotations;
using ViewModels.CommonViewModels;
using Entities.HelpDesk;

namespace ViewModels.HelpDesk
{
    public class RequestWardReceptViewModel : CommonViewmodel
    {
        public RequestWardReceptViewModel()
        {

        }
        /// <summary>
        /// Stores the given request by reference and leaves all other fields at their defaults.
        /// </summary>
        public RequestWardReceptViewModel(HelpDeskCreateViewModel request)
        {
            Request = request;
        }
        public HelpDeskCreateViewModel Request { get; set; }

        [Display(Name = "شناسه ارجاع :")]
        public int ReferID { get; set; }

        [Display(Name = "شناسه درخواست :")]
        public int RequestWardID { get; set; }

        public RequestWard RequestWard { get; set; }

        public int RecepterWardID { get; set; }

        [Display(Name = "عنوان :")]
        public string RequestTitle { get; set; }

        [Display(Name = "توضیحات :")]
        [Required(ErrorMessage ="وارد کردن {0} اجباری است")]
        public string RequestDescription { get; set; }

        /// <summary>
        /// The performer's user id (Identity's string key), like RoleID the role's; Required fails
        /// when none is chosen.
        /// </summary>
        [Display(Name = "کاربر انجام دهنده :")]
        [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
        public string PerformerID { get; set; }

        [Display(Name = "انجام دهنده")]
        public string PerformerName { get; set; }

        /// <summary>
        /// RequestDescription and RoleID are required strings. Because RequiredAttribute rejects
        /// empty strings by default, both null and "" fail.
        /// </summary>
        [Display(Name = "نقش انجام دهنده :")]
        [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
        public string RoleID { get; set; }

        [Display(Name = "نقش انجام دهنده :")]
        public string RoleName { get; set; }

        /// <summary>
        /// These three task-work fields have no Display or Required attributes, so they are never
        /// validated and default to 0 or null.
        /// </summary>
        public int RoleTaskworkId { get; set; }

        public string RoleTaskworkTitle { get; set; }

        public int RoleTaskworkScore { get; set; }

        [Display(Name = " آماده تحویل - کار انجام شده است.")]
        public bool IsComplete { get; set; }

        /// <summary>
        /// ChangeReferd is a separate flag from IsComplete. Both can be true at once, and nothing
        /// here prevents it.
        /// </summary>
        [Display(Name = " تغییر انجام دهنده")]
        public bool ChangeReferd { get; set; }
    }
}
