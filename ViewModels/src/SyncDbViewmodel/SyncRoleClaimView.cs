/*
 * One role claim row: an int Id, the owning role's string id, and the claim type and value.
 */
namespace ViewModels.SyncDbViewmodel
{
    public class SyncRoleClaimView
    {
        public int Id { get; set; }
        public string RoleId { get; set; }
        public string ClaimType { get; set; }
        public string ClaimValue { get; set; }
    }
}
