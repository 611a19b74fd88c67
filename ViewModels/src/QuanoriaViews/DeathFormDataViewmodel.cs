/*
 * Collects and serializes a death record: the deceased's names and identifiers, nationality, place
 * and city of death, the report text, and uploaded passport and death images. System.Text.Json
 * attributes fix the JSON key of most properties. Each coded field (Gender, Nationality,
 * DeathPlace) comes with a separate name string. Each image comes both as an uploaded IFormFile
 * and as a Base64 string. Nothing in the class fills one of a pair from the other.
 */
using Entities.HIS;
using Entities.Person;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Http;
using ViewModels.CommonViewModels;

namespace ViewModels.QuanoriaViews
{
    public class DeathFormDataViewmodel : CommonViewmodel
    {
        /// <summary>
        /// Most JsonPropertyName values equal the property name and pin the key against
        /// naming-policy changes. Row, PassportImage, DeathImage and Report instead use non-ASCII
        /// keys, so a JSON consumer must use those exact keys.
        /// </summary>
        [JsonPropertyName("Id")]
        public int Id { get; set; }
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }
        /// <summary>
        /// Names must be present and 2 to 50 characters long. "A" fails MinLength, and a
        /// 51-character name fails MaxLength.
        /// </summary>
        [Display(Name = "نام")]
        [JsonPropertyName("FirstName")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [MinLength(2)]
        [MaxLength(50)]
        public string FirstName { get; set; }
        [Display(Name = "نام خانوادگی")]
        [JsonPropertyName("LastName")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [MinLength(2)]
        [MaxLength(50)]
        public string LastName { get; set; }
        [Display(Name = "تاریخ تولد")]
        [JsonPropertyName("PersianBirthDate")]
        public string PersianBirthDate { get; set; }
        /// <summary>
        /// NationalCode is optional but limited to 12 characters. It is a string, so leading zeros
        /// are kept.
        /// </summary>
        [Display(Name = "کد ملی")]
        [MaxLength(12)]
        [JsonPropertyName("NationalCode")]
        public string NationalCode { get; set; }
        [Display(Name = "نام پدر")]
        [MaxLength(50)]
        [JsonPropertyName("FatherName")]
        public string FatherName { get; set; }
        [Display(Name = "تلفن ضروری 1")]
        [MaxLength(50)]
        [JsonPropertyName("TelNo1")]
        public string TelNo1 { get; set; }
        /// <summary>
        /// Gender has no JsonPropertyName, so it serializes under the serializer's naming policy.
        /// With default options the key is "Gender".
        /// </summary>
        [Display(Name = "جنسیت")]
        public GenderType Gender { get; set; }
        [Display(Name = "تاریخ فوت")]
        [JsonPropertyName("PersianDeathTime")]
        public string PersianDeathTime { get; set; }
        /// <summary>
        /// Nationality and DeathPlace are nullable, so an unset value stays null rather than
        /// falling back to an enum's first member.
        /// </summary>
        [Display(Name = "ملیت")]
        [JsonPropertyName("Nationality")]
        public Nationality? Nationality { get; set; }
        [Display(Name = "ملیت")]
        [JsonPropertyName("NationalityName")]
        public string NationalityName { get; set; }
        [Display(Name = "شماره گذرنامه")]
        [JsonPropertyName("PassportNo")]
        public string PassportNo { get; set; }
        [Display(Name = "محل فوت")]
        [JsonPropertyName("DeathPlace")]
        public DeathPlace? DeathPlace { get; set; }
        [Display(Name = "محل فوت")]
        [JsonPropertyName("DeathPlaceName")]
        public string DeathPlaceName { get; set; }
        [Display(Name = "شهر محل فوت")]
        [JsonPropertyName("DeathCity")]
        public string DeathCity { get; set; }
        /// <summary>
        /// PassportImage and DeathImage hold the uploaded files. The matching Base64 strings have
        /// no attributes and must be filled or read separately.
        /// </summary>
        [Display(Name = "تصویر گذرنامه")]
        [JsonPropertyName("تصویر گذرنامه")]
        public IFormFile PassportImage { get; set; }
        public string PassportImageBase64 { get; set; }
        [Display(Name = "تصویر فوتی")]
        [JsonPropertyName("تصویر فوتی")]
        public IFormFile DeathImage { get; set; }
        public string DeathImageBase64 { get; set; }
        [Display(Name = "گزارش فوت")]
        [JsonPropertyName("گزارش فوت")]
        public string Report { get; set; }
        [Display(Name = "جنسیت")]
        [JsonPropertyName("GenderTypeName")]
        public string GenderTypeName { get; set; }
    }
}
