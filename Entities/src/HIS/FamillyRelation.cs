using System.ComponentModel;
using Entities.BaseEntities;

namespace Entities.HIS;

/// <summary>
/// نسبت فامیلی
/// </summary>
[Description("نسبت فامیلی")]
public class FamillyRelation : BaseEntity
{
    #region Property

    /// <summary>
    /// Key found by convention on the name Id.
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// نام نسبت فامیلی
    /// </summary>
    public string RelationName { get; set; }

    /// <summary>
    /// کد نسبت فامیلی
    /// </summary>
    public int RelationCode { get; set; }

    #region NavigationProperty

    #region One-To-Many

    /// <summary>
    /// ارتباط ا جدول بیماران
    /// </summary>
    public virtual ICollection<Patient> Patients { get; set; }

    #endregion

    #endregion
    #endregion
}
