/*
 * Binds a user's own profile form, plus two small forms for one user id: one picks a PCPos device
 * and one carries Ihio credentials with the code returned from that service. All validation comes
 * from data annotations, whose Persian messages put the Display name in place of {0}. Only Email
 * and PersianBirthDate are required on the profile form, so any other field may post back empty.
 */
using Entities.Person;
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using ViewModels.Settings;

namespace ViewModels.Identity.Manage
{
    public class ProfileViewModel
    {
        /// <summary>
        /// Not required here, unlike Id in the two small forms below.
        /// </summary>
        public string Id { get; set; }

        [Display(Name = "تصویر پروفایل")]
        public string Image { get; set; }

        /// <summary>
        /// The uploaded file arrives here, while Image holds a string for the stored picture; both
        /// share one label.
        /// </summary>
        [Display(Name = "تصویر پروفایل")]
        public IFormFile ImageFile { get; set; }

        [Display(Name = "ایمیل")]
        [EmailAddress(ErrorMessage = "ایمیل وارد شده صحیح نمی باشد.")]
        [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
        public string Email { get; set; }

        [Display(Name = "شماره موبایل")]
        public string PhoneNumber { get; set; }

        [Display(Name = "نام")]
        public string FirstName { get; set; }

        [Display(Name = "نام خانوادگی")]
        public string LastName { get; set; }

        [Display(Name = "تاریخ تولد")]
        public DateTime? BirthDate { get; set; }

        /// <summary>
        /// The birth date is required as a Persian-calendar string, while the DateTime BirthDate
        /// above is nullable and unvalidated.
        /// </summary>
        [Display(Name = "تاریخ تولد")]
        [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
        public string PersianBirthDate { get; set; }

        [Display(Name = "معرفی")]
        public string Bio { get; set; }

        [Display(Name = "تاهل")]
        public MaritalStatus MaritalStatus { get; set; }

        [Display(Name = "تاریخ ازدواج")]
        public string PersianMarriageDate { get; set; }

        [Display(Name = "تحصیلات")]
        public EducationLevel EducationLevel { get; set; }

        /// <summary>
        /// A plain int with no Required, unlike the nullable, required PCPosId in
        /// UserPCPosViewmodel.
        /// </summary>
        [Display(Name = "PCPos")]
        public int PCPosId { get; set; }
        public List<NicDevice> NicDevices { get; set; }



        [Display(Name = "کد دریافت شده از سلامت")]
        public string ReturnOtp { get; set; }

        [Display(Name = "نام کاربری")]
        public string IhioUserName { get; set; }

        [Display(Name = "کلمه عبور")]
        public string IhioPassword { get; set; }

        [Display(Name = "فعال بودن احراز هویت دو مرحله ای")]
        public bool IhioIsOtp { get; set; }

        /// <summary>
        /// These three strings carry no attributes, so they get no label and no validation.
        /// </summary>
        public string ServerIp { get; set; }
        public string RemoteIp { get; set; }

        public string AgentInfo { get; set; }
    }


    /// <summary>
    /// Id and device are both required, so posting without either fails validation.
    /// </summary>
    public class UserPCPosViewmodel
    {
        [Display(Name = "UserId")]
        [Required(ErrorMessage = "شناسایی کاربر انجام نشد")]
        public string Id { get; set; }

        /// <summary>
        /// Nullable, so an empty selection binds to null and Required reports "select the device"
        /// instead of accepting a default number.
        /// </summary>
        [Display(Name = "PCPos")]
        [Required(ErrorMessage = "دستگاه را انتخاب نمایید.")]
        public int? PCPosId { get; set; }


    }

    /// <summary>
    /// Only Id is required; the credentials, OTP flag and returned code may all be empty.
    /// </summary>
    public class UserIhioReturnOtpViewmodel
    {
        [Display(Name = "UserId")]
        [Required(ErrorMessage = "شناسایی کاربر انجام نشد")]
        public string Id { get; set; }

        [Display(Name = "نام کاربری")]
        public string IhioUserName { get; set; }

        [Display(Name = "کلمه عبور")]
        public string IhioPassword { get; set; }

        [Display(Name = "فعال بودن احراز هویت دو مرحله ای")]
        public bool IhioIsOtp { get; set; }

        [Display(Name = "کد دریافت شده از سلامت")]
        public string ReturnOtp { get; set; }

    }
}
