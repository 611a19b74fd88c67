/*
 * Holds password reset input, where only NewPassword is validated. It is required and must be 6 to
 * 100 characters long, so "abc12" fails and its message gets 6 for {2} and 100 for {1}.
 */
using System.ComponentModel.DataAnnotations;

namespace ViewModels.UserManager
{
    public class ResetPasswordViewModel
    {
        public string userId { get; set; }

        [Display(Name = "ایمیل")]
        public string Email { get; set; }

        [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
        [StringLength(100, ErrorMessage = "{0} باید دارای حداقل {2} کاراکتر و حداکثر دارای {1} کاراکتر باشد.", MinimumLength = 6)]
        [Display(Name = "کلمه عبور جدید")]
        public string NewPassword { get; set; }

        [Display(Name = "نام کاربر")]
        public string FullName { get; set; }
    }
}
