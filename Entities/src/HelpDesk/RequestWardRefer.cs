/*
 * Records one referral of a ward request to a performer and a role. It has an optional
 * RoleTaskwork, a nullable CatchScore and two independent flags, IsReferd and ReferIsComplete.
 */
using Entities.BaseEntities;
using Entities.IdentityEntities;
using System.ComponentModel.DataAnnotations;

namespace Entities.HelpDesk;

public class RequestWardRefer : BaseEntity
{
    /// <summary>
    /// ارجاع
    /// </summary>
    [Display(Name = "ارجاع")]
    public int ReferID { get; set; }
    public int? RequestWardID { get; set; }
    public RequestWard RequestWard { get; set; } = null!;

    /// <summary>
    /// انجام دهنده
    /// </summary>
    [Display(Name = "انجام دهنده")]
    public string PerformerID { get; set; }

    /// <summary>
    /// انجام دهنده
    /// </summary>
    [Display(Name = "انجام دهنده")]
    public string RoleID { get; set; }
    public Role Roles { get; set; } = null!;

    /// <summary>
    /// RoleTaskworkId is nullable, so a referral can exist without a task. The entity does not fill
    /// CatchScore from RoleTaskwork.Score.
    /// </summary>
    public int? RoleTaskworkId { get; set; }
    public RoleTaskwork RoleTaskworks { get; set; } = null!;
    public int? CatchScore { get; set; }

    public bool IsReferd { get; set; }
    public bool ReferIsComplete { get; set; }
}
