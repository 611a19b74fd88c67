/*
 * Doctor job categories and education levels, with Persian Display labels.
 */
using Entities.BaseEntities;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Entities.HIS;

/// <summary>
/// Starts at 1 with no zero member, unlike DoctorsEducationLevels. Both enums have a Mama member,
/// valued 6 here and 5 there.
/// </summary>
public enum DoctorJobCategoriesEnum
{
    [Display(Name = "داخلی")]
    Internist = 1,
    [Display(Name = "جراحی")]
    Surgon = 2,
    [Display(Name = "بیهوشی")]
    Anest = 3,
    [Display(Name = "دندانپزشکی")]
    Dentist = 4,
    [Display(Name = "فیزیوتراپی")]
    Physio = 5,
    [Display(Name = "مامایی")]
    Mama = 6,
}

public enum DoctorsEducationLevels
{
    [Display(Name = "خدمات عمومی")]
    GeneralService = 0,
    [Display(Name = "عمومی")]
    General = 1,
    [Display(Name = "متخصص")]
    Specialty = 2,
    [Display(Name = "فوق تخصص")]
    SubSpecialty = 3,
    [Display(Name = "فلوشیپ")]
    Fellowship = 4,
    [Display(Name = "مامایی")]
    Mama = 5,
}
