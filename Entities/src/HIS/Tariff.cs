/*
 * Tariff enums: severity, dental quadrant, place of death, and how often an automatic service is
 * applied.
 */
using Entities.BaseEntities;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Entities.HIS
{
    public enum LowModerateAcute
    {
        [Display(Name = "...")]
        None = 0,
        [Display(Name = "کم")]
        Low = 1,
        [Display(Name = "متوسط")]
        Moderate = 2,
        [Display(Name = "حاد")]
        Acute = 3,
    }
    /// <summary>
    /// No zero member, so an unset quadrant (0) matches none of the four.
    /// </summary>
    public enum DentalDirection
    {
        [Display(Name = "بالا راست")]
        UpRight = 1,
        [Display(Name = "بالا چپ")]
        UpLeft = 2,
        [Display(Name = "پایین راست")]
        DownRight = 3,
        [Display(Name = "پایین چپ")]
        DownLeft = 4,
    }

    public enum DeathPlace
    {
        [Display(Name = "بیمارستان")]
        Hospital = 0,
        [Display(Name = "منزل")]
        Home = 1,
        [Display(Name = "درمانگاه")]
        Clinic = 2,
        [Display(Name = "موکبهای درمانی")]
        MookebClinic = 3,
        [Display(Name = "موکبهای اقامتی")]
        Mookeb = 4,
        [Display(Name = "سایر")]
        Other = 5,
    }

    /// <summary>
    /// Declared out of numeric order: OnReception is 1 and Over6 is 2, so stored values follow the
    /// numbers, not the listed order.
    /// </summary>
    public enum AutomaticServicePeriod
    {
        [Display(Name = "روزانه / هر 24 ساعت")]
        Daily = 0,
        [Display(Name = "بیشتر از 6 ساعت")]
        Over6 = 2,
        [Display(Name = "در هنگام پذیرش")]
        OnReception = 1,
    }
}
