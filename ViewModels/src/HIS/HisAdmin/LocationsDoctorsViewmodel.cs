using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;

namespace ViewModels.HIS.HisAdmin
{
    /// <summary>
    /// One doctor at one site. When a list or array field is filled, the row carries many sites for
    /// one doctor.
    /// </summary>
    public class LocationsDoctorsViewmodel : CommonViewmodel
    {
        /// <summary>
        /// Self-typed list for batch posting. Leave it null on child items, or JSON output would
        /// nest rows.
        /// </summary>
        public List<LocationsDoctorsViewmodel> LocationsDoctorsViewmodels { get; set; }

        /// <summary>
        /// Concurrency token, hidden from the grid; it must come back with an edit so a stale save
        /// is detected.
        /// </summary>
        [JsonIgnore]
        public byte[] RowVersion { get; set; }
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        [JsonPropertyName("Id")]
        public int Id { get; set; }

        [Display(Name = "شناسه")]
        public int LocationId { get; set; }

        [Display(Name = "قسمت")]
        [JsonPropertyName("LocationName")]
        public string LocationName { get; set; }

        [Display(Name = "مرکز")]
        [JsonPropertyName("ParentLocationName")]
        public string ParentLocationName { get; set; }
        [Display(Name = "نام پزشک")]
        [JsonPropertyName("FullName")]
        public string FullName { get; set; }

        /// <summary>
        /// Range of 1 to 999000 rejects 0, the default of an unposted int, so Required is satisfied
        /// only by a real number.
        /// </summary>
        [Display(Name = "نظام پزشکی")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [Range(1, 999000)]
        [JsonPropertyName("RegisterationNo")]
        public int RegisterationNo { get; set; }

        [Display(Name = "تخصص")]
        public string DoctorFieldCategoryName { get; set; }
        #region ihio
        /// <summary>
        /// شناسه زیر شریک کاری
        /// </summary>
        [Display(Name = "شناسه زیر شریک کاری IhioPartnerItemId")] public string? IhioPartnerItemId { get; set; }
        /// <summary>
        /// شناسه همکار زیر شریک کاری
        /// </summary>
        [Display(Name = "شناسه همکار زیر شریک کاری IhioCpartyItemId")] public string? IhioCpartyItemId { get; set; }
        /// <summary>
        /// نام کاربری در سامانه سلامت آنلاین
        /// </summary>
        [Display(Name = "نام کاربری سلامت")] public string? IhioUserName { get; set; }
        /// <summary>
        /// کلمه عبور در سامانه سلامت آنلاین
        /// </summary>
        [Display(Name = "کلمه عبور سلامت")] public string? IhioPassword { get; set; }
        public int? IhioPartnerId { get; set; }
        public int? IhioCPartyId { get; set; }
        /// <summary>
        /// Nullable int used as a flag; null means unset.
        /// </summary>
        [Display(Name = "پذیرش + خدمت")] public int? IsIhioSaveReception { get; set; }
        #endregion
        /// <summary>
        /// set more than one records!
        /// </summary>
        [Display(Name = "قسمت")]
        [JsonPropertyName("LocationIds")]
        public int[] LocationIds { get; set; }
        /// <summary>
        /// set more than one records!
        /// </summary>

        [Display(Name = "قسمت")]
        [JsonPropertyName("LocationNames")]
        public string[] LocationNames { get; set; }
        /// <summary>
        /// شناسه زیر شریک کاری سامانه سلامت
        /// </summary>
        [Display(Name = "شناسه زیر شریک کاری")] public string[] IhioPartnerItemIds { get; set; }
        /// <summary>
        /// شناسه همکار زیر شریک کاری سامانه سلامت
        /// </summary>
        [Display(Name = "شناسه همکار زیر شریک کاری")] public string[] IhioCpartyItemIds { get; set; }
        /// <summary>
        /// نام کاربری در سامانه سلامت آنلاین
        /// </summary>
        [Display(Name = "نام کاربری سلامت")] public string[] IhioUserNames { get; set; }
        /// <summary>
        /// کلمه عبور در سامانه سلامت آنلاین
        /// </summary>
        [Display(Name = "کلمه عبور سلامت")] public string[] IhioPasswords { get; set; }
        /// <summary>
        /// کد اصلی شریک ناری مجموعه در سامانه
        /// </summary>
        [Display(Name =" partnerId")] public string[] IhioPartnerIds { get; set; }
        /// <summary>
        /// کد اصلی شریک کاری مجموعه در سامانه
        /// </summary>
        [Display(Name = "cPartyId")] public string[] IhioCPartyIds { get; set; }
        /// <summary>
        /// Posted as strings, one per site, even though the singular IsIhioSaveReception is an int.
        /// </summary>
        [Display(Name = "نوبت دهی خودکار زمان پذیرش")] public string[] IsIhioSave { get; set; }
    }
}
