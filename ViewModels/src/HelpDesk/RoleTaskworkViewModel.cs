/*
 * Form model for one task type of a role. It overrides CommonViewmodel's Title and Description to
 * make them required, and it adds the role identifier and a score.
 */
using System.ComponentModel.DataAnnotations;
using ViewModels.CommonViewModels;

namespace ViewModels.HelpDesk
{
    public class RoleTaskworkViewModel : CommonViewmodel
    {
        [Display(Name = "ش. وظیفه" )]
        public int RoleTaskworkId { get; set; }

        [Display(Name = "عنوان")]
        [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
        public override string Title { get; set; }


        [Display(Name = "توضیحات")]
        [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
        public override string Description { get; set; }

        [Display(Name = "نقش")]
        [Required]
        public string RoleID { get; set; }

        [Display(Name = "امتیاز")]
        [Required]
        public int Score { get; set; }
    }
}
