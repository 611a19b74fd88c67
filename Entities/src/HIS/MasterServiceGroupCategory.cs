namespace Entities.HIS;

using System.ComponentModel;
using BaseEntities;
using Drugstores;
using System.ComponentModel.DataAnnotations;

/// <summary>
/// تعریف گروه خدمت
/// </summary>
[Description("تعریف گروه خدمت")]
public class MasterServiceGroupCategory : BaseEntity
{
    #region Property

    /// <summary>
    /// شناسه
    /// </summary>
    [Key]
    public int Id { get; set; }

    /// <summary>
    /// نام گروه خدمت
    /// </summary>
    public string GroupCategoryName { get; set; }

    /// <summary>
    /// نوع خدمت
    /// </summary>
    public string ServiceType { get; set; }

    /// <summary>
    /// کد ارتش فلاپی
    /// </summary>
    public string ArmyFloppyServiceCode { get; set; }

    /// <summary>
    /// نام فایل ارتش فلاپی
    /// </summary>
    public string ArmyFloppyFileName { get; set; }

    /// <summary>
    /// آیا داروئی است
    /// </summary>
    public bool? IsDrugGroup { get; set; }

    #region NavigationProperty

    #region One-To-Many

    /// <summary>
    /// راهنمای ارتباط مستر سرویس با مستر سرویس گروپ
    /// </summary>
    public virtual ICollection<MasterService> MasterServices { get; set; }

    /// <summary>
    /// اشاره گر به زیر دسته ها (دسته خدمت)
    /// </summary>
    public virtual ICollection<MasterServiceSubCategory> MasterServiceSubCategories { get; set; }

    /// <summary>
    /// Prescription settings that point at this group category; mapped by Entity Framework as a
    /// one-to-many navigation from this side.
    /// </summary>
    public virtual ICollection<PrescriptionSetting> PrescriptionSetting { get; set; }

    #endregion

    #endregion
    #endregion
}
