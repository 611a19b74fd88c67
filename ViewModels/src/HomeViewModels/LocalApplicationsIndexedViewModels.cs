/*
 * Create and edit model for a local application or link: its required path, whether it is
 * installed, whether it opens in a new tab, and an image.
 */
using Microsoft.AspNetCore.Http;
using System.ComponentModel.DataAnnotations;
using ViewModels.CommonViewModels;

namespace ViewModels.HomeViewModels
{
    public class LocalApplicationsIndexedViewModels : CommonViewmodel
    {
        
        public int Id { get; set; }
        [Display(Name = " نصب شده")]
        public bool IsLocalApp { get; set; }
        /// <summary>
        /// برنامه اجرایی جاری و میانبر
        /// </summary>
        [Display(Name = "مسیر جاری برنامه / لینک")]
        [Required(ErrorMessage = "مسیر اجرای لینک را مشخص نمایید")]
        public string ApplicationPath { get; set; }

        /// <summary>
        /// Image holds stored bytes, File receives a new upload from the form, and ImageName holds
        /// a file name.
        /// </summary>
        public byte[] Image { get; set; }
        [Display(Name = "تصویر")]
        public IFormFile File { get; set; }
        [Display(Name = "فایل تصویر")]
        public string ImageName { get; set; }
        public bool IsOpenInNewTab { get; set; }


    }
}
