/*
 * Holds the credentials a sign-in request binds: both fields are required, and Password carries a
 * password data type so views can mask it.
 */
using System.ComponentModel.DataAnnotations;

namespace ViewModels.Api.UsersApi
{
    public class SignInBaseViewModel
    {
        [Display(Name = "نام کاربری")]
        [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
        public string UserName { get; set; }

        [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
        [DataType(DataType.Password)]
        [Display(Name = "کلمه عبور")]
        public string Password { get; set; }
    }
}
