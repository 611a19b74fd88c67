namespace Entities.HIS;

using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using BaseEntities;

/// <summary>
/// تعریف دسته خدمت
/// </summary>
[Description("تعریف دسته خدمت")]
public class MasterServiceSubCategory :BaseEntity
{
    #region Property

    /// <summary>
    /// شناسه
    /// </summary>
    [Key]
    public int Id { get; set; }

    /// <summary>
    /// نام دسته خدمت
    /// </summary>
    public string SubCategoryName { get; set; }

   
    /// <summary>
    /// نام دسته در فایل کی دی
    /// </summary>
    public string  KDFloppyServiceCode { get; set; }

    /// <summary>
    /// Services filed under this subcategory; unlike the group category's collections this is not
    /// virtual, so it is never lazy-loaded.
    /// </summary>
    public ICollection<MasterService> MasterServices { get; set; }
    #region NavigationProperty

    /// <summary>
    /// شناسه دسته خدمت از جدول گروه خدمت
    /// </summary>
    public int? GroupCategoryId { get; set; }

    /// <summary>
    /// اشاره گر به گروه های خدمت
    /// </summary>
    public MasterServiceGroupCategory MasterServiceGroupCategories { get; set; }
    
    /// <summary>
    /// اشاره گر به خدمات مربوط به یک متخصص
    /// </summary>
    public ICollection<DoctorFieldService> DoctorFieldService { get; set; }
    
        
    /// <summary>
    /// اشاره گر به خدمات مربوط به یک مرکز
    /// </summary>
    public ICollection<ProviderFieldService> ProviderFieldService { get; set; }

    #endregion
    #endregion
}
