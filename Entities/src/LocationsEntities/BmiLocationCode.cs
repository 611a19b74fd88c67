/*
 * Numbers service areas such as pharmacy, clinic, laboratory, imaging and dental from 1 to 16
 * without gaps; 0 is not a member, so an unset field matches no code.
 */
using System.ComponentModel.DataAnnotations;

namespace Entities.LocationsEntities;

public enum BmiLocationCode
{
    [Display(Name = "داروخانه")] Drg = 1,
    [Display(Name = "ماه جاری")] Hospital = 2,
    [Display(Name = "درمانگاه")] Clinic = 3,
    [Display(Name = "آزمایشگاه")] Lab = 4,
    [Display(Name = "تصویر برداری")] Rad = 5,
    [Display(Name = "فیزیوتراپی")] Phis = 6,
    [Display(Name = "توان بخشی")] TavanBakhshi = 7,
    [Display(Name = "دندانپزشکی")] Dental = 8,
    [Display(Name = "خدمات در منزل")] HomeCare = 9,
    [Display(Name = "چشم پزشکی")] Eye = 10,
    [Display(Name = "شنوایی سنجی")] Ear = 11,
    [Display(Name = "مطب خصوصی")] Matab = 12,
    [Display(Name = "ارتوپدی")] Ortoped = 13,
    [Display(Name = "مشاوره")] Consultation = 14,
    [Display(Name = "آمبولانس")] Ambulance = 15,
    /// <summary>
    /// DentalMatab, at 16, is the highest code, so the next free number is 17.
    /// </summary>
    [Display(Name = "مطب دندانپزشکی")] DentalMatab = 16,
}
