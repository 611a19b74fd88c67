namespace Entities.HIS;

using System.ComponentModel.DataAnnotations;

/// <summary>
/// City lookup belonging to exactly one province; the province id is required since it is not
/// nullable.
/// </summary>
public class City
{
#region Property

    /// <summary>
    /// شماره سیستمی شهر
    /// </summary>
    [Key]
    public int Id { get; set; }

    /// <summary>
    /// نام شهر
    /// </summary>
    [Display(Name = "شهر")]
    [MaxLength(30)]
    [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
    public string CityName { get; set; }

    /// <summary>
    /// شماره سیستمی استان
    /// </summary>
    public int ProvinceId { get; set; }

#endregion

#region NavigationProperty

    #region Many-To-One

    /// <summary>
    /// اشاره گر به استان
    /// </summary>
    public virtual Province Province { get; set; }

    /// <summary>
    /// اشاره گر به بیماران
    /// </summary>
    public virtual ICollection<Patient> Patients { get; set; }

    /// <summary>
    /// اشاره گر به نواحی
    /// </summary>
    public virtual ICollection<CityDistrict> CityDistricts { get; set; }

    #endregion

#endregion
}
