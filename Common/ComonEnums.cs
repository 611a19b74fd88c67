/*
 * Each Display attribute holds the Persian label shown for that member.
 */
using System.ComponentModel.DataAnnotations;

namespace Common
{
    /// <summary>
    /// Enums shared by the insurer (IHIO) screens.
    /// </summary>
    public static class ComonEnums
    {
        /// <summary>
        /// A yes/no choice stored as an integer: no is 0 and yes is 1.
        /// </summary>
        public enum IhioDoctorFieldType
        {
            [Display(Name = "خیر")]
            خیر = 0,
            [Display(Name = "بله")]
            بله = 1
        }

        /// <summary>
        /// Numbering starts at 1, so a default 0 matches none of these members.
        /// </summary>
        public enum IhioServiceOrDrugType
        {
            [Display(Name = "خدمت")]
            Service = 1,
            [Display(Name = "دارو")]
            Drug = 2,
            [Display(Name = "استعلام اطلاعات بیمار")]
            ReadingPatientInformation = 3
        }
    }
}
