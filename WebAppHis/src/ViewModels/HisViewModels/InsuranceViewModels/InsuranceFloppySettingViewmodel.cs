/*
 * View model for one insurance floppy setting, shared by the settings grid and the edit form. The
 * listing serializes it with Persian-labelled JSON keys, and the controller assigns IsActive,
 * which is inherited from CommonViewmodel.
 */
using Entities.HIS;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;

namespace ViewModels.HisViewModels.InsuranceViewModels
{
    public class InsuranceFloppySettingViewmodel :CommonViewmodel
    {

        [JsonPropertyName("Id")]
        public int Id { get; set; }

        /// <summary>
        /// Not stored on the entity; GetData numbers each row by its position across the whole
        /// filtered list.
        /// </summary>
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        [Display(Name = "نام ")]
        [JsonPropertyName("نام")]
        public string? Title { get; set; }

        [Display(Name = "کد مرکز ")]
        [JsonPropertyName("کد مرکز")]
        public string? Code { get; set; }

        [Display(Name = "نام فایل ")]
        [JsonPropertyName("نام فایل")]
        public string? FileName { get; set; }


        /// <summary>
        /// Filled only by GetData from the enum's display name; Render leaves it null and edits
        /// rely on AdmitFloppyType.
        /// </summary>
        [Display(Name = "نوع مراجعه")]
        [JsonPropertyName("AdmitFloppyTypeName")]
        public string? AdmitFloppyTypeName { get; set; }

        [Display(Name = "نوع مراجعه")]
        [JsonPropertyName("AdmitFloppyType")]
        public AdmitFloppyType AdmitFloppyType { get; set; }
    }
}
