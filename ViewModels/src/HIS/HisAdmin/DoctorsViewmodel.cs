/*
 * Edits and lists doctors by carrying both the form's validation rules and the grid's JSON shape.
 * Enum and id fields that drive the form, such as gender, education level and category ids, stay
 * out of JSON. Readable text twins like educationLevel and doctorFieldCategory are sent in their
 * place. Bank, share and accounting fields are optional, and location links arrive as an id array
 * plus a tree model.
 */
using Common;
using Common.Attributes;

using Entities.HIS;
using Entities.Person;

using Microsoft.AspNetCore.Http;

using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.HIS.HisAdmin
{
    public class DoctorsViewmodel
    {
        /// <summary>
        /// Kept out of JSON, so a client working only from the grid JSON never receives it.
        /// </summary>
        [JsonIgnore]
        public byte[] RowVersion { get; set; }

        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        [JsonPropertyName("Id")]
        public int Id { get; set; }

        /// <summary>
        /// Required rejects null, empty or blank text, and lengths 2 to 50 apply after that, so "A"
        /// fails MinLength and a 51-character name fails MaxLength.
        /// </summary>
        [Display(Name = "نام")]
        [JsonPropertyName("نام")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [MinLength(2)]
        [MaxLength(50)]
        public string FirstName { get; set; }

        [Display(Name = "نام خانوادگی")]
        [JsonPropertyName("نام خانوادگی")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [MinLength(2)]
        [MaxLength(50)]
        public string LastName { get; set; }

        [JsonPropertyName("FullName")]
        public string FullName { get; set; }

        [Display(Name = "نام پدر")]
        [JsonPropertyName("نام پدر")]
        public string FatherName { get; set; }

        [Display(Name = "تولد")]
        [JsonPropertyName("تولد")]
        public string PersianBirthDate { get; set; }

        /// <summary>
        /// Required cannot fail on a non-nullable int, so Range does the work: a missing number
        /// binds as 0 and fails the 1 to 999000 range, and 999001 fails too.
        /// </summary>
        [Display(Name = "نظام پزشکی")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [Range(1, 999000)]
        [JsonPropertyName("RegisterationNo")]
        public int RegisterationNo { get; set; }

        [NationalCodeAttribute]
        [Display(Name = "کد ملی")]
        [JsonPropertyName("کد ملی")]
        public string? NationalCode { get; set; }

        [Display(Name = "جنسیت")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [JsonIgnore]
        public GenderType Gender { get; set; }

        [Display(Name = "تحصیل")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [JsonIgnore]
        public DoctorsEducationLevels EducationLevel { get; set; }

        /// <summary>
        /// Lower-case text twin of EducationLevel; it is sent in JSON under the same label key,
        /// while the enum itself is ignored.
        /// </summary>
        [Display(Name = "تحصیل")]
        [JsonPropertyName("تحصیل")]

        public string educationLevel { get; set; }


        [Display(Name = "وضعیت")]
        [JsonPropertyName("وضعیت")]

        public bool IsActive { get; set; }

        [Display(Name = "توضیحات")]
        [JsonPropertyName("توضیحات")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public virtual string? Description { get; set; }

        /// <summary>
        /// Its JSON name is never used because JsonIgnore drops the property; doctorJobCategory
        /// carries the group name to clients instead.
        /// </summary>
        [Display(Name = "گروه")]
        [JsonPropertyName("گروه")]
        [JsonIgnore]
        public int DoctorJobCategoryId { get; set; }

        [Display(Name = "گروه حرفه ای")]
        [JsonPropertyName("doctorJobCategory")]

        public string doctorJobCategory { get; set; }

        /// <summary>
        /// Ignored in JSON, which leaves the key it names to doctorFieldCategory below, so the
        /// output holds one entry under that key with the text, not the id.
        /// </summary>
        [Display(Name = "تخصص")]
        [JsonPropertyName("تخصص")]
        [JsonIgnore]
        public int DoctorFieldCategoryId { get; set; }

        [Display(Name = "تخصص")]
        [JsonPropertyName("تخصص")]

        public string doctorFieldCategory { get; set; }

        [Display(Name = "شناسه کاربر در صورتیکه کاربری دارند")]
        [JsonPropertyName("شناسه کاربری")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string? UserID { get; set; }

        /// <summary>
        /// Required, so an empty mobile number fails validation, and PhoneNumberValidation checks
        /// the format; in JSON the key is omitted when the value is null.
        /// </summary>
        [Display(Name = "تلفن همراه")]
        [JsonPropertyName("تلفن همراه")]
        [PhoneNumberValidation]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        [Required(ErrorMessage = "در صورت نداشتن شماره تلفن همراه امکان ورود به برنامه وجود ندارد")]
        public string PhoneNumber { get; set; }

        [Display(Name = "بانک")]
        [JsonPropertyName("بانک")]
        public int? BankId { get; set; }

        [Display(Name = "حساب")]
        [JsonPropertyName("حساب")]
        public string? AccountNo { get; set; }

        [Display(Name = "شبا")]
        [JsonPropertyName("شبا")]
        public string? Sheba { get; set; }

        [Display(Name = "آدرس")]
        [JsonPropertyName("آدرس")]
        public string? Address { get; set; }

        [Display(Name = "تلفن ضروری")]
        [JsonPropertyName("تلفن ضروری")]
        public string? TelNo1 { get; set; }

        [Display(Name = "اعتبار پروانه")]
        [JsonPropertyName("اعتبار پروانه")]
        public string? PersianLicenseValidityDate { get; set; }

        [Display(Name = "تلفن مطب")]
        [JsonPropertyName("مطب")]
        public string? MatabNo { get; set; }

        [Display(Name = "Email")]
        [JsonPropertyName("Email")]
        public string? Email { get; set; }

        /// <summary>
        /// Nullable doubles with no range check of their own; as doubles they can hold fractions
        /// such as 12.5.
        /// </summary>
        [Display(Name = "%سهم پزشک")]
        [JsonPropertyName("%سهم پزشک")]
        public Double? SharePercentage { get; set; }
        [Display(Name = "%بیمه")]
        [JsonPropertyName("%بیمه")]
        public Double? InsurerPercentage { get; set; }
        [Display(Name = "%مالیات")]
        [JsonPropertyName("%مالیات")]
        public Double? TaxPercentage { get; set; }
        [Display(Name = "کد معین")]
        [JsonPropertyName("کد معین")]
        public int? MoeenCode { get; set; }
        [Display(Name = "کد تفضیل")]
        [JsonPropertyName("کد تفضیل")]
        public int? TafzilCode { get; set; }

        /// <summary>
        /// Form-only inputs kept out of JSON: IdOfLocations, the Ids array and the TreeViewWithIds
        /// model for picking several items.
        /// </summary>
        [JsonIgnore]
        public int IdOfLocations { get; set; }
        [JsonIgnore]
        public int[] Ids { get; set; }
        [JsonIgnore]
        public ReportRequiermentsViewModels.TreeviewWithIdsViewmodel TreeViewWithIds { get; set; }



        /// <summary>
        /// Entity link collection that is never serialized, so the grid JSON does not pull in
        /// related location entities.
        /// </summary>
        [JsonIgnore]
        public ICollection<LocationsDoctors> LocationsDoctors { get; set; }

    }

}
