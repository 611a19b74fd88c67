/*
 * Binds the change-password form and the two steps of password recovery: the first checks user
 * name, phone and captcha, the second sets a new password using an SMS code. Rules come only from
 * data annotations, and StringLength messages fill {0} with the Display name, {1} with the maximum
 * and {2} with the minimum. The two new-password fields differ: change allows 7 to 100 characters,
 * recovery 7 to 30, so a 40-character password passes the first and fails the second.
 */
using Common.Attributes;
using Microsoft.AspNetCore.Http;
using System.ComponentModel.DataAnnotations;
using ViewModels.Settings;
using DataType = System.ComponentModel.DataAnnotations.DataType;

namespace ViewModels.Manage
{
    public class ChangePasswordViewModel
    {
        [Display(Name = "کلمه عبور فعلی")]
        [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
        [DataType(DataType.Password)]
        public string OldPassword { get; set; }

        /// <summary>
        /// For example "abc123" has 6 characters and fails, because MinimumLength is 7.
        /// </summary>
        [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
        [StringLength(100, ErrorMessage = "{0} باید دارای حداقل {2} کاراکتر و حداکثر دارای {1} کاراکتر باشد.", MinimumLength = 7)]
        [DataType(DataType.Password)]
        [Display(Name = "کلمه عبور جدید")]
        public string NewPassword { get; set; }

        /// <summary>
        /// Not Required itself, but Compare fails whenever it differs from NewPassword, including
        /// when it is left empty.
        /// </summary>
        [DataType(DataType.Password)]
        [Display(Name = "تکرار کلمه عبور جدید")]
        [Compare(nameof(NewPassword), ErrorMessage = "کلمه عبور وارد شده با تکرار کلمه عبور مطابقت ندارد.")]
        public string ConfirmPassword { get; set; }

        [PhoneNumberValidation]
        [Display(Name = "تلفن همراه")]
        public string PhoneNumber { get; set; }
        /// <summary>
        /// Has no attributes and is never validated.
        /// </summary>
        public bool IsFirstLogin { get; set; }
    }

    public class ForgetPasswordForValidationUserViewModel
    {

        /// <summary>
        /// MinLength and MaxLength of 10 together force exactly ten characters, on top of the
        /// NationalCode check; a nine-digit value fails MinLength.
        /// </summary>
        [NationalCode]
        [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
        [MinLength(10)]
        [MaxLength(10)]
        [Display(Name = "نام کاربری کدملی")]
        [System.Text.Json.Serialization.JsonPropertyName("نام کاربری")]
        public string UserName { get; set; }

        [PhoneNumberValidation]
        [Display(Name = "تلفن همراه")]
        [Required]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// StringLength sets only a maximum of 5, so any shorter non-empty code passes this check.
        /// </summary>
        [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
        [StringLength(5, ErrorMessage = "کد وارد شده صحیح نیست")]
        [Display(Name = "کد امنیتی")]
        public string CaptchaCode { get; set; }

    }

    public class ForgetPasswordViewModel
    {
        [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
        [StringLength(30, ErrorMessage = "{0} باید دارای حداقل {2} کاراکتر و حداکثر دارای {1} کاراکتر باشد.", MinimumLength = 7)]
        [DataType(DataType.Password)]
        [Display(Name = "کلمه عبور جدید")]
        public string NewPassword { get; set; }

        [DataType(DataType.Password)]
        [Display(Name = "تکرار کلمه عبور جدید")]
        [Compare(nameof(NewPassword), ErrorMessage = "کلمه عبور وارد شده با تکرار کلمه عبور مطابقت ندارد.")]
        public string ConfirmPassword { get; set; }

        /// <summary>
        /// Uses the same exact-ten-character and NationalCode rules as the validation step.
        /// </summary>
        [NationalCode]
        [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
        [MinLength(10)]
        [MaxLength(10)]
        [Display(Name = "نام کاربری کدملی")]
        [System.Text.Json.Serialization.JsonPropertyName("نام کاربری")]
        public string UserName { get; set; }

        [PhoneNumberValidation]
        [Display(Name = "تلفن همراه")]
        [Required]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// The SMS code binds as an int, so leading zeros in the entered code are not kept.
        /// </summary>
        [Display(Name = "کد پیامک شده")]
        [Required]
        public int Code { get; set; }
    }
}
