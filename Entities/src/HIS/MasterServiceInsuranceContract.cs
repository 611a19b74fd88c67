namespace Entities.HIS;

using System.ComponentModel;
using Common;
using BaseEntities;

/// <summary>
/// تعریف قرارداد خدمات
/// </summary>
[Description("تعریف قرارداد خدمات")]
public class MasterServiceInsuranceContract : BaseEntity
{
    #region Property

    /// <summary>
    /// آیا بیمه گر طرح درمانی پوشش میدهد
    /// </summary>
    public bool? IsInsurerCovered { get; set; }

    #endregion

    #region NavigationProperty

    /// <summary>
    /// Fk کد خدمات
    /// </summary>
    public long MasterServiceId { get; set; }

    /// <summary>
    /// ارتباط با جدول کد خدمات
    /// </summary>
    public virtual MasterService MasterService { get; set; }

    /// <summary>
    /// FK تعریف بیمه گر
    /// </summary>
    public int InsurerHistoryId { get; set; }

    /// <summary>
    /// ارتباط با جدول تعریف بیمه گر
    /// </summary>
    public virtual InsurerHistory InsurerHistory { get; set; }

    /// <summary>
    /// FKکد بیمه گر و مرکز
    /// </summary>
    public int InsurerlocationId { get; set; }

    /// <summary>
    /// ارتباط با جدول بیمه گر و مرکز
    /// </summary>
    public virtual InsurersLocations InsurersLocations { get; set; }
    /// <summary>
    /// کد معین از اجرای تبدیل کدگذاری جدید
    /// </summary>
    public int? MoeenCode { get; set; }
    /// <summary>
    /// کد تفصیل از اجرای تبدیل کدگذاری جدید
    /// </summary>
    public int? TafzilCode { get; set; }
    #endregion
}
