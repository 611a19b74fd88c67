/*
 * Defines two linked entities. An RVUVersions row names one edition and lists its RVUServices
 * rows. Each RVUServices row points back to its edition through RVUVersionID and carries category
 * names and ids, three flags, a numeric service code, text, four decimal values and a release
 * number.
 */
namespace Entities.HIS;

using BaseEntities;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

[Description("نسخه کتاب ارزش نسبی")]
public class RVUVersions : BaseEntity
{
    [Key]
    public int RVUVersionId { get; set; }
    public string Title { get; set; }
    public string RVUVersion { get; set; }

    public List<RVUServices> RVUServices { get; set; }
}
[Description("کتاب ارزش نسبی")]
public class RVUServices : BaseEntity
{
    [Key]
    public int RVUServicesID { get; set; }
    [Display (Name = "دستگاه")]
    public string Device { get; set; }
    [Display (Name = "سر فصل")]
    public string GroupCategory { get; set; }
    /// <summary>
    /// The category is kept both as text and as this number, with no navigation property, so EF
    /// builds no relationship for it by convention.
    /// </summary>
    public int GroupCategoryID { get; set; }
    [Display(Name = "گروه خدمت")]
    public string SubCategory { get; set; }
    /// <summary>
    /// Stored next to the SubCategory text in the same way as the group category id, again with no
    /// navigation.
    /// </summary>
    public int SubCategoryID { get; set; }
    public string CodeProperty { get; set; }
    [Display(Name = "ستاره")]
    public bool HasStar { get; set; }
    [Display(Name = "نشاندار")]
    public bool HasSign { get; set; }
    [Display(Name = "پلاس")]
    public bool HasAddition { get; set; }
    /// <summary>
    /// An int here, unlike the string national codes kept on the patient entities.
    /// </summary>
    [Display(Name = "کد ملی خدمت")]
    public int NationalCode { get; set; }
    [Display(Name = "نام خدمت / شرح کد")]
    public string ServiceName { get; set; }
    [Display(Name = "توضیحات")]
    public string Description { get; set; }
    /// <summary>
    /// Decimal keeps fractional values exact; nothing in this class ties the total to the other
    /// three.
    /// </summary>
    public decimal KTotal { get; set; }
    public decimal KProfessional { get; set; }
    public decimal KTechnical { get; set; }
    public decimal KAnesthesia { get; set; }
    [Display(Name = "ویرایش")]
    public int Release { get; set; }
    /// <summary>
    /// Links each row to its edition, whose key is RVUVersionId.
    /// </summary>
    public int RVUVersionID { get; set; }
    public RVUVersions RVUVersions { get; set; }
}
