/*
 * Pairs one int location id with one string role id.
 */
namespace ViewModels.SyncDbViewmodel
{
    public class SyncLocationRoleView
    {
        public int LocationId { get; set; }
        public string RoleID { get; set; }
    }
}
