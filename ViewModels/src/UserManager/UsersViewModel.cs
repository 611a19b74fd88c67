/*
 * Serves two jobs for user management: model-bound create and edit forms, checked by data
 * annotations, and JSON rows for user lists. In the JSON, Persian JsonPropertyName values become
 * the keys. Any property with JsonIgnore is left out, even when it also has a JsonPropertyName.
 * Several values come in pairs: a DateTime or enum that is bound but not serialized, and a string
 * that carries the shown form. The derived class at the end swaps the nullable ParentLocationId
 * for a plain int.
 */
using Common.Attributes;
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using Entities.Person;
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.Location;

namespace ViewModels.UserManager
{
    public class UsersViewModel
    {
        [JsonPropertyName("Id")]
        public string Id { get; set; }

        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        [Display(Name = "تصویر پروفایل")]
        [JsonPropertyName("تصویر")]
        public string Image { get; set; }

        /// <summary>
        /// The uploaded file never goes to JSON; only the Image string is serialized, under its own
        /// key.
        /// </summary>
        [JsonIgnore]
        [Display(Name = "تصویر پروفایل")]
        public IFormFile ImageFile { get; set; }

        /// <summary>
        /// MinLength and MaxLength of 10 pin the length to exactly ten characters, on top of the
        /// NationalCode check.
        /// </summary>
        [NationalCode]
        [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
        [MinLength(10)]
        [MaxLength(10)]
        [Display(Name = "نام کاربری کدملی")]
        [JsonPropertyName("نام کاربری")]
        public string UserName { get; set; }

        /// <summary>
        /// JsonIgnore wins over JsonPropertyName, so the email never appears in JSON. It is not
        /// Required, so an empty value passes EmailAddress.
        /// </summary>
        [Display(Name = "ایمیل")]
        [JsonPropertyName("ایمیل")]
        [JsonIgnore]
        [EmailAddress(ErrorMessage = "ایمیل وارد شده صحیح نمی باشد.")]
        public string Email { get; set; }

        /// <summary>
        /// Required at 6 to 100 characters; for example "abc12" fails with {2} shown as 6 and {1}
        /// as 100.
        /// </summary>
        [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
        [StringLength(100, ErrorMessage = "{0} باید دارای حداقل {2} کاراکتر و حداکثر دارای {1} کاراکتر باشد.", MinimumLength = 6)]
        [DataType(DataType.Password)]
        [Display(Name = "کلمه عبور")]
        [JsonIgnore]
        public string Password { get; set; }

        /// <summary>
        /// Compare fails on any mismatch, including an empty confirmation against a non-empty
        /// password.
        /// </summary>
        [DataType(DataType.Password)]
        [Display(Name = "تکرار کلمه عبور")]
        [Compare(nameof(Password), ErrorMessage = "کلمه عبور وارد شده با تکرار کلمه عبور مطابقت ندارد.")]
        [JsonIgnore]
        public string ConfirmPassword { get; set; }

        /// <summary>
        /// MinLength and MaxLength of 11 force exactly eleven characters, so "0912123456" (10)
        /// fails.
        /// </summary>
        [Display(Name = "شماره موبایل")]
        [JsonPropertyName("شماره تماس")]
        [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
        [MinLength(11)]
        [MaxLength(11)]
        public string PhoneNumber { get; set; }

        [Display(Name = "تلفن منزل")]
        [JsonPropertyName("تلفن منزل")]
        public string HomeTel { get; set; }

        [Display(Name = "تلفن ضروری")]
        [JsonPropertyName("تلفن ضروری")]
        public string TelNo1 { get; set; }

        [Display(Name = "نام")]
        [JsonPropertyName("نام")]
        [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
        public string FirstName { get; set; }

        [Display(Name = "نام خانوادگی")]
        [JsonPropertyName("نام خانوادگی")]
        [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
        public string LastName { get; set; }

        [Display(Name = "نام و نام خانوادگی")]
        [JsonPropertyName("نام و نام خانوادگی")]
        [JsonIgnore]
        public string FullName { get; set; }

        [Display(Name = "نام پدر")]
        [JsonPropertyName("نام پدر")]
        public string FatherName { get; set; }

        [Display(Name = "کد ملی")]
        [JsonPropertyName("کد ملی")]
        [JsonIgnore]
        public string NationalCode { get; set; }

        [Display(Name = "کد کارمندی")]
        [JsonPropertyName("کد کارمندی")]
        public string PersonCode { get; set; }

        /// <summary>
        /// Neither birth-date field reaches JSON: this DateTime is non-nullable and ignored, and
        /// PersianBirthDate below, though required on forms, is ignored too.
        /// </summary>
        [Display(Name = "تاریخ تولد")]
        [JsonIgnore]
        public DateTime BirthDate { get; set; }

        [Display(Name = "تاریخ تولد")]
        [JsonPropertyName("تاریخ تولد")]
        [JsonIgnore]
        [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
        public string PersianBirthDate { get; set; }


        /// <summary>
        /// The raw DateTime is left out of JSON; PersianRegisterDateTime carries the shown value
        /// under the "تاریخ عضویت" key.
        /// </summary>
        [Display(Name = "تاریخ عضویت")]
        [JsonIgnore]
        public DateTime? RegisterDateTime { get; set; }

        [Display(Name = "تاریخ عضویت")]
        [JsonPropertyName("تاریخ عضویت")]
        public string PersianRegisterDateTime { get; set; }

        /// <summary>
        /// The same split as registration: only the Persian string below is serialized.
        /// </summary>
        [JsonIgnore]
        public DateTime? LastVisitDateTime { get; set; }

        [Display(Name = "آخرین ورود به سیست")]
        [JsonPropertyName("آخرین ورود به سیستم")]
        public string PersianLastVisitDateTime { get; set; }

        [Display(Name = "فعال / غیرفعال")]
        [JsonPropertyName("IsActive")]
        public bool IsActive { get; set; }


        [Display(Name = "ورود به سیستم")]
        [JsonPropertyName("ورود به سیستم")]
        public bool IsFirstLogin { get; set; }

        /// <summary>
        /// Nullable with Required, so no selection binds to null and fails. JSON shows GenderName
        /// instead.
        /// </summary>
        [Display(Name = "جنسیت")]
        [JsonIgnore]
        [Required(ErrorMessage = "انتخاب {0} الزامی است.")]
        public GenderType? Gender { get; set; }

        [JsonPropertyName("جنسیت")]
        public string GenderName { get; set; }


        [Display(Name = "معرفی")]
        [JsonPropertyName("معرفی")]
        [JsonIgnore]
        public string Bio { get; set; }

        [Display(Name = "آدرس")]
        [JsonPropertyName("آدرس")]
        [JsonIgnore]
        public string Address { get; set; }


        /// <summary>
        /// Of the role fields, RoleId and RolesId are left out of JSON. Roles is written under its
        /// own name because it has no JsonPropertyName, and RoleName under "نقش".
        /// </summary>
        [Display(Name = "ش.نقش")]
        [JsonIgnore]
        public string[] RoleId { get; set; }

        [Display(Name = "نقش های کاربر")]
        public IEnumerable<string> Roles { get; set; }

        [JsonIgnore]
        public List<string> RolesId { get; set; }


        [JsonPropertyName("نقش")]
        public string RoleName { get; set; }

        /// <summary>
        /// This and the account-state values that follow, through LockoutEnd, are all left out of
        /// JSON.
        /// </summary>
        [JsonIgnore]
        public bool PhoneNumberConfirmed { get; set; }

        [JsonIgnore]
        public bool TwoFactorEnabled { get; set; }

        [JsonIgnore]
        public bool LockoutEnabled { get; set; }

        [JsonIgnore]
        public bool EmailConfirmed { get; set; }

        [JsonIgnore]
        public int AccessFailedCount { get; set; }

        [JsonIgnore]
        public DateTimeOffset? LockoutEnd { get; set; }

        [Display(Name = "تاهل")]
        [JsonIgnore]
        public MaritalStatus MaritalStatus { get; set; }

        [Display(Name = "تاریخ ازدواج")]
        [JsonIgnore]
        public string PersianMarriageDate { get; set; }

        [Display(Name = "تاریخ ازدواج")]
        [JsonIgnore]
        public DateTime? MarriageDate { get; set; }

        [Display(Name = "تحصیلات")]
        [JsonIgnore]
        public EducationLevel EducationLevel { get; set; }

        [Display(Name = "نظام پزشکی")]
        [JsonIgnore]
        public string RegisterationNo { get; set; }

        /// <summary>
        /// Has no attributes, so it is serialized under its property name and never validated.
        /// </summary>
        public int? ValidatePhoneCode { get; set; }

        [Display(Name = "توضیح")]
        [JsonPropertyName("توضیح")]
        public string Description { get; set; }

        /// <summary>
        /// The location ids, the location view model and the provider collections are all left out
        /// of JSON.
        /// </summary>
        [JsonIgnore]
        public int[] LocationIds { get; set; }

        [JsonIgnore]
        public int IdOfLocations { get; set; }

        [JsonIgnore]
        public ProviderLocationsUsersViewModel ProviderLocationsUsersViewModel { get; set; }

        [JsonIgnore]
        public ICollection<LocationsProviderUsers> ProviderLocationsUsers { get; set; }

        [JsonIgnore]
        public List<string> ProviderFieldServices { get; set; }


        [JsonIgnore]
        public int dayofyear { get; set; }

        /// <summary>
        /// The three percentages are nullable doubles, and each JSON key includes a % sign.
        /// </summary>
        [Display(Name = "%سهم کارشناس")]
        [JsonPropertyName("%سهم کارشناس")]
        public double? SharePercentage { get; set; }

        [Display(Name = "%بیمه")]
        [JsonPropertyName("%بیمه")]
        public double? InsurerPercentage { get; set; }


        [Display(Name = "%مالیات")]
        [JsonPropertyName("%مالیات")]
        public double? TaxPercentage { get; set; }


        [Display(Name = "کد معین")]
        [JsonPropertyName("کد معین")]
        public int? MoeenCode { get; set; }

        [Display(Name = "کد تفضیل")]
        [JsonPropertyName("کد تفضیل")]
        public int? TafzilCode { get; set; }

        /// <summary>
        /// Shares its Display label with ParentLocationId below, but its JSON key stays English,
        /// while the id is keyed by the Persian label.
        /// </summary>
        [Display(Name = "محل فعالیت")]
        [JsonPropertyName("ParentLocationName")]
        public string ParentLocationName { get; set; }

        [Display(Name = "محل فعالیت")]
        [JsonPropertyName("محل فعالیت")]
        public int? ParentLocationId { get; set; }

        #region Ihio

        /// <summary>
        /// These Ihio fields, except the password, carry no JsonIgnore and are serialized with their Persian labels.
        /// </summary>
        [Display(Name = "نام کاربری Ihio")]
        [JsonPropertyName("نام کاربری Ihio")]
        public string IhioUserName { get; set; }

        [Display(Name = "کلمه عبور Ihio")]
        [JsonPropertyName("کلمه عبور Ihio")]
        [JsonIgnore]
        public string IhioPassword { get; set; }

        [Display(Name = "احراز 2 مرحله ایIhio")]
        [JsonPropertyName("احراز2مرحله ای Ihio")]
        public bool IsOtp { get; set; }
        #endregion
    }

    /// <summary>
    /// Inherits every field and rule of UsersViewModel and changes only how ParentLocationId is
    /// typed.
    /// </summary>
    public class UserViewmodelWithParentlocationId : UsersViewModel
    {
        /// <summary>
        /// Hides the base's nullable ParentLocationId with a plain int. Code holding this object as
        /// a UsersViewModel reads and writes the base property, so the two values are separate. An
        /// unset value here reads as 0, not null.
        /// </summary>
        public int ParentLocationId { get; set; }
    }
}
