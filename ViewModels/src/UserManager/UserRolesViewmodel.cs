/*
 * Pairs a user's identity fields with that user's role names. UserName must be exactly ten
 * characters and pass the NationalCode check, first and last names are required, and JSON keys use
 * Persian labels.
 */
using Common.Attributes;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.UserManager
{
   public  class UserRolesViewmodel
    {
        /// <summary>
        /// An int, unlike the string Id used on other user view models.
        /// </summary>
        public int  Id { get; set; }

        [NationalCode]
        [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
        [MinLength(10)]
        [MaxLength(10)]
        [Display(Name = "نام کاربری کدملی")]
        [JsonPropertyName("نام کاربری")]
        public string UserName { get; set; }

        [Display(Name = "نام")]
        [JsonPropertyName("نام")]
        [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
        public string FirstName { get; set; }

        [Display(Name = "نام خانوادگی")]
        [JsonPropertyName("نام خانوادگی")]
        [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
        public string LastName { get; set; }

        [Display(Name = "نام پدر")]
        [JsonPropertyName("نام پدر")]
        public string FatherName { get; set; }

        /// <summary>
        /// Kept out of JSON output, while its Display label still applies in views.
        /// </summary>
        [Display(Name = "نقش های کاربر")]
        [JsonIgnore]
        public IEnumerable<string> strRoles { get; set; }
    }
}
