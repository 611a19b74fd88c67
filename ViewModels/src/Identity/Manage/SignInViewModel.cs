using System.ComponentModel.DataAnnotations;

namespace ViewModels.Identity.Manage;

/// <summary>
/// مدل ورود کاربران
/// </summary>
public class SignInViewModel
{
    /// <summary>
    /// نام کاربری
    /// </summary>
    [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
    [Display(Name = "نام کاربری")]
    public string UserName { get; set; }

    /// <summary>
    /// کلمه عبور
    /// </summary>
    [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
    [DataType(DataType.Password)]
    [Display(Name = "کلمه عبور")]
    public string Password { get; set; }

    /// <summary>
    /// کد امنیتی
    /// </summary>
    [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
    [StringLength(5, ErrorMessage = "کد وارد شده صحیح نیست")]
    [Display(Name = "کد امنیتی")]
    public string CaptchaCode { get; set; }
}
