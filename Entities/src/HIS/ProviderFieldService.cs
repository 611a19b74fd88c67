using Entities.BaseEntities;

namespace Entities.HIS;

using IdentityEntities;
using LocationsEntities;

/// <summary>
/// Grants a user a service subcategory at one location.
/// </summary>
public class ProviderFieldService : BaseEntity
{
    /// <summary>
    /// Key found by convention on the name Id.
    /// </summary>
    public int Id { get; set; }
    /// <summary>
    /// Foreign key to MasterServiceSubCategory.
    /// </summary>
    public int SubCategoryId { get; set; }
    public MasterServiceSubCategory MasterServiceSubCategory { get; set; }
    /// <summary>
    /// Location where this user offers the subcategory.
    /// </summary>
    public int LocationId { get; set; }

    public Locations Locations { get; set; }

    /// <summary>
    /// شناسه پزشک
    /// </summary>
    public string UserId { get; set; }

    /// <summary>
    /// اشاره گر به جدول یوزر
    /// </summary>
    public User User { get; set; }

}
