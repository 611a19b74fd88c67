/*
 * Form model for closing one help-desk referral. It carries the original request and the work
 * done. It also records the performer, the role, the kind of task, and a score with a completion
 * flag, each with display labels and required-field messages.
 */
using System.ComponentModel.DataAnnotations;
using ViewModels.CommonViewModels;
using Entities.HelpDesk;

namespace ViewModels.HelpDesk
{
    public class RequestWardDoneViewModel : CommonViewmodel
    {
        public RequestWardDoneViewModel()
        {
            
        }
        /// <summary>
        /// Keeps a reference to the given request and leaves every other property at its default.
        /// </summary>
        public RequestWardDoneViewModel(HelpDeskCreateViewModel request)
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

        [Display(Name = "توضیحات")]
        [Required(ErrorMessage ="وارد کردن {0} اجباری است")]
        public string RequestDescription { get; set; }

        /// <summary>
        /// PerformerID and RoleID are ints here, whereas RequestWardReceptViewModel and
        /// RequestWardRefersViewModel declare the same names as strings. Code copying between these
        /// models must convert the types.
        /// </summary>
        [Display(Name = "کاربر انجام دهنده")]
        [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
        public int PerformerID { get; set; }

        [Display(Name = "انجام دهنده :")]
        public string PerformerName { get; set; }

        [Display(Name = "نقش انجام دهنده")]
        [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
        public int RoleID { get; set; }


        [Display(Name = "نقش انجام دهنده :")]
        public string RoleName { get; set; }

        [Required(ErrorMessage = "نوع کار انجام شده ؟؟؟")]
        [Display(Name = "نوع کار انجام شده")]
        public int RoleTaskworkId { get; set; }



        [Display(Name = "نوع کار انجام شده :")]
        public string RoleTaskworkTitle { get; set; }

        /// <summary>
        /// RoleTaskworkScore and CatchScore are separate values. Nothing in this class copies the
        /// default score into the awarded one.
        /// </summary>
        [Display(Name = "امتیاز پیش فرض :")]
        public int RoleTaskworkScore { get; set; }

        [Display(Name = "امتیاز انجام کار :")]
        [Required(ErrorMessage = "اختصاص امتیاز")]
        public int CatchScore { get; set; }

        /// <summary>
        /// IsComplete has no validation attribute and defaults to false when not posted.
        /// </summary>
        [Display(Name = " آماده تحویل - کار انجام شده است.")]
        public bool IsComplete { get; set; }

       
    }
}
