/*
 * Form model for a location's SMS sending settings: server, line number, credentials and chosen
 * SmsProvider, all marked Required, with LocationId serialized as Id.
 */
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.Location
{
    public class SmsServiceViewmodel
    {
        [JsonPropertyName("Id")]
        public int LocationId { get; set; }
        /// <summary>
        /// Each string field must hold 2 to 50 characters: Required rejects null, empty or
        /// whitespace, MinLength rejects a single character such as "A", and MaxLength rejects a
        /// 51st character.
        /// </summary>
        [Display(Name = "نام سرور فرستنده پیام ")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [MinLength(2)]
        [MaxLength(50)]
        public string DefaultServerName { get; set; }
        [Display(Name = "شماره خط پیام")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [MinLength(2)]
        [MaxLength(50)]
        public string SmsPhoneNumber { get; set; }
        [Display(Name = "شماره خط پیام")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [MinLength(2)]
        [MaxLength(50)]
        public string SmsUserName { get; set; }
        [Display(Name = "شماره خط پیام")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [MinLength(2)]
        [MaxLength(50)]
        public string SmsPassword { get; set; }

        [Display(Name = "مرکز پیام")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        public SmsProvider SmsProvider { get; set; }
        /// <summary>
        /// Has no attributes, so it is neither validated nor renamed in JSON.
        /// </summary>
        public string LocationName { get; set; }
    }
}
