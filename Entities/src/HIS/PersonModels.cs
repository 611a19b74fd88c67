/*
 * Person demographic enums for nationality, religion and Cult, each with an Other member.
 */
using Entities.BaseEntities;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Entities.HIS
{
    public enum Nationality
    {
        [Display(Name = "ایران")]
        Iran = 0,
        [Display(Name = "عراقی")]
        Iraq = 1,
        [Display(Name = "یمن")]
        Yemen = 2,
        [Display(Name = "سوریه")]
        Syria = 3,
        [Display(Name = "افغان")]
        Afghan = 4,
        [Display(Name = "پاکستان")]
        Pakistan = 5,
        [Display(Name = "هند")]
        India = 6,
        [Display(Name = "سایر")]
        Other = 7
    }

    public enum Religion
    {
        [Display(Name = "اسلام")]
        Islam = 0,
        [Display(Name = "مسیحی")]
        Christian = 1,
        [Display(Name = "یهودی")]
        Jewish = 2,
        [Display(Name = "سایر")]
        Other = 3
    }

    /// <summary>
    /// Unlike Nationality (7) and Religion (3), Other is 0 here with the placeholder label "...",
    /// so an unset field reads as unspecified.
    /// </summary>
    public enum Cult
    {
        [Display(Name = "...")]
        Other = 0,
        [Display(Name = "شیعه")]
        Shia = 1,
        [Display(Name = "سنی")]
        Sunni = 2
    }
}
