namespace Entities.HIS;

using System.ComponentModel.DataAnnotations;

/// <summary>
/// مناطق شهری
/// </summary>
public class CityDistrict
{
    #region Property

    /// <summary>
    /// Key found by convention as class name plus Id, so no Key attribute is needed.
    /// </summary>
    public int CityDistrictId { get; set; }

    /// <summary>
    /// نام منطقه
    /// </summary>
    [MaxLength(50)]
    public string DistrictName { get; set; }

    #region NavigationProperty

    #region Many-To-One

    /// <summary>
    /// کلید شهر
    /// </summary>
    public int CityId { get; set; }

    /// <summary>
    /// شهر
    /// </summary>
    public City City { get; set; }

    #endregion

    #region One-To-Many

    /// <summary>
    /// اشاره گر به بیماران
    /// </summary>
    public virtual ICollection<Patient> Patients { get; set; }

    #endregion

    #endregion
    #endregion
}
