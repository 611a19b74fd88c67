/*
 * Binds role create and edit forms, where Name and Description are required, and serves role rows
 * as JSON. JSON keys use Persian labels except Id and LocationId, which keep their English names.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.RoleManager
{
    public class RolesViewModel
    {
        [JsonPropertyName("Id")]
        public string Id { get; set; }

        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        [Display(Name = "عنوان نقش")]
        [JsonPropertyName("عنوان نقش")]
        [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
        public string Name { get; set; }

        [Display(Name = "توضیحات")]
        [JsonPropertyName("توضیحات")]
        [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
        public string Description { get; set; }

        [JsonPropertyName("تعداد کاربران")]
        [Display(Name = "تعداد کاربران")]
        public int UsersCount { get; set; }
        /// <summary>
        /// Has no attributes, so it is neither validated nor relabelled.
        /// </summary>
        public int? LocationId { get; set; }

    }
}
