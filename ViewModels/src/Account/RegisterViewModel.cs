using System.ComponentModel.DataAnnotations;

namespace ViewModels.Account
{
    /// <summary>
    /// مدل ثبت نام کاربران
    /// </summary>
    public class RegisterViewModel
    {
        /// <summary>
        /// نام کاربری
        /// </summary>
        [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
        [Display(Name = "نام کاربری")]
        public string UserName { get; set; }

        /// <summary>
        /// آدرس ایمیل
        /// </summary>
        [Display(Name = "ایمیل")]
        [EmailAddress(ErrorMessage = "ایمیل وارد شده صحیح نمی باشد.")]
        public string Email { get; set; }

        /// <summary>
        /// کلمه عبور
        /// </summary>
        [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
        [StringLength(100, ErrorMessage = "{0} باید دارای حداقل {2} کاراکتر و حداکثر دارای {1} کاراکتر باشد.", MinimumLength = 6)]
        [DataType(DataType.Password)]
        [Display(Name = "کلمه عبور")]
        public string Password { get; set; }

        /// <summary>
        /// تکرار کلمه عبور
        /// </summary>
        [DataType(DataType.Password)]
        [Display(Name = "تکرار کلمه عبور")]
        [Compare("Password", ErrorMessage = "کلمه عبور وارد شده با تکرار کلمه عبور مطابقت ندارد.")]
        public string ConfirmPassword { get; set; }
        /// <summary>
        /// شماره موبایل
        /// </summary>
        [Display(Name = "شماره موبایل")]
        [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
        public string PhoneNumber { get; set; }
    }
}
