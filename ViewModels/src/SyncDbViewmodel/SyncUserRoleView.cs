/*
 * Links one user id to one role id, both strings.
 */
namespace ViewModels.SyncDbViewmodel
{
    public class SyncUserRoleView
    {
        public string UserId { get; set; }
        public string RoleId { get; set; }
    }
}
