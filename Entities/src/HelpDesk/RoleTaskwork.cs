/*
 * Defines a titled task owned by one role with an int Score. Referrals point to it through
 * RoleTaskworkId, its explicit key.
 */
using Entities.BaseEntities;
using Entities.IdentityEntities;
using System.ComponentModel.DataAnnotations;

namespace Entities.HelpDesk;

public class RoleTaskwork : BaseEntity
{
    [Key]
    public int RoleTaskworkId { get; set; }
    public string Title { get; set; } = null!;
    public string RoleID { get; set; }
    public Role Roles { get; set; } = null!;

    public int Score { get; set; }

    public List<RequestWardRefer> RequestWardRefers { get; set; } = null!;
}
