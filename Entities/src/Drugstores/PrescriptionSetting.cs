/*
 * Assigns one MasterServiceGroupCategory to one location and stores an icon name and a tab name as
 * text for that pairing. Only the pairing and these two names are kept.
 */
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Security.Principal;
using Common;
using Entities.BaseEntities;
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using Entities.HIS;

namespace Entities.Drugstores;
[Description("اختصاص دسته خدمت به بخش")]
public class PrescriptionSetting : BaseEntity
{
    public int Id { get; set; }

    public int LocationId { get; set; }
    public Locations? Locations { get; set; }

    public int GroupCategoryId { get; set; }
    public MasterServiceGroupCategory? GroupCategory { get; set; }

    public string? IconName { get; set; }
    public string? TabName { get; set; }
}
