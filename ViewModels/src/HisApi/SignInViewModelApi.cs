/*
 * Login form model for user name and password. Required attributes run first, and then Validate
 * adds a per-field error for values that fail the HasValue(true) check. DataType.Password marks
 * the password for rendering as a masked input.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Common.Utilities;
using DataType = System.ComponentModel.DataAnnotations.DataType;

namespace ViewModels.HisApi
{
    public class SignInViewModelApi : IValidatableObject
    {
        [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
        [Display(Name = "نام کاربری")]
        public string UserName { get; set; }

        [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
        [DataType(DataType.Password)]
        [Display(Name = "کلمه عبور")]
        public string Password { get; set; }

        /// <summary>
        /// Errors are keyed to the property names, so each message appears next to its own field.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // Emptiness is judged by the Common.Utilities HasValue extension with argument true;
            // Password below is checked the same way.
            if (!UserName.HasValue(true))
                yield return new ValidationResult("نام کاربری نمیتواند خالی باشد", new[] { "UserName" });
            if (!Password.HasValue(true))
                yield return new ValidationResult("کلمه عبور نمیتواند خالی باشد", new[] { "Password" });
        }
    }
}
