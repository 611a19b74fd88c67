/*
 * Base class for view models, holding a title, description, active flag, row number, client guid
 * and audit fields for creation, update and deletion. The audit dates, their Persian date strings,
 * the user fields and RowVersion are all marked JsonIgnore. As a result, JSON output carries only
 * the title, description, active flag, client guid and row number.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.CommonViewModels
{
    public class CommonViewmodel
    {
        /// <summary>
        /// Title, Description and the three user fields are virtual, so a derived class can
        /// override them; a redeclaration without override only hides them.
        /// </summary>
        [Display(Name = "عنوان")]
        [JsonPropertyName("عنوان")]
        public virtual string Title { get; set; }

        [Display(Name = "توضیحات")]
        [JsonPropertyName("توضیحات")]
        public virtual string Description { get; set; }

        [Display(Name = "زمان ایجاد")]
        [JsonIgnore]
        public DateTime? InsertDate { get; set; }

        [Display(Name = "زمان ایجاد")]
        [JsonIgnore]
        public string PersianInsertDate { get; set; }

        [Display(Name = "ایجادکننده")]
        [JsonIgnore]
        public virtual string InsertBy { get; set; }

        [Display(Name = "زمان تغییر")]
        [JsonIgnore]
        public DateTime? UpdateDate { get; set; }

        [Display(Name = "زمان ویرایش")]
        [JsonIgnore]
        public string PersianUpdateDate { get; set; }

        [Display(Name = "تغییردهنده")]
        [JsonIgnore]
        public virtual string UpdateBy { get; set; }

        [Display(Name = "زمان حذف")]
        [JsonIgnore]
        public DateTime? DeleteDate { get; set; }

        [Display(Name = "حذف کننده")]
        [JsonIgnore]
        public virtual string DeleteBy { get; set; }

        [Display(Name = "وضعیت")]
        [JsonPropertyName("IsActive")]
        public bool IsActive { get; set; }

        [JsonIgnore]
        public byte[] RowVersion { get; set; }
        
        [JsonPropertyName("GuidClient")]
        public string GuidClient { get; set; }

        [JsonPropertyName("ردیف")]
        public int Row { get; set; }
    }
}
