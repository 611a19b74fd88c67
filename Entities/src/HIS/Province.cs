namespace Entities.HIS;

using System.ComponentModel.DataAnnotations;
/// <summary>
/// Province lookup; names are required and limited to 30 characters.
/// </summary>
public class Province
{
    [Key]
    public int Id { get; set; }
    [Display(Name = "استان")]
    [MaxLength(30)]
    [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
    public string ProvinceName { get; set; }

    /// <summary>
    /// اشاره گر به شهر ها
    /// </summary>
    public virtual ICollection<City> City { get; set; }

    /// <summary>
    /// اشاره گر به بیماران
    /// </summary>
    public virtual ICollection<Patient> Patients { get; set; }
}
