/*
 * Entity for a home-page entry. It has a title and a path, plus IsLocalApp, whose display name
 * marks the entry as installed. The image is stored as bytes along with its file name.
 */
using System.ComponentModel.DataAnnotations;
using Entities.BaseEntities;

namespace Entities.HomeEntities
{
    /// <summary>
    /// A program or link shown on the home page.
    /// </summary>
    public class LocalApplications : BaseEntity
    {
        public int LocalAppID { get; set; }

        [Display(Name = "عنوان")]
        public string Title { get; set; }

        [Display(Name = " نصب شده")]
        public bool IsLocalApp { get; set; }

        [Display(Name = "مسیر جاری برنامه / لینک")]
        public string ApplicationPath { get; set; }

        public byte[] Image { get; set; }

        [Display(Name = "فایل تصویر")]
        public string ImageName { get; set; }

        /// <summary>
        /// Nullable, so besides true and false a row may hold no choice at all.
        /// </summary>
        public bool? IsOpenInNewTab { get; set; }
    }
}
