/*
 * One role row: a string Id, the name, the normalized name and a description.
 */
namespace ViewModels.SyncDbViewmodel
{
    public class SyncRolesView
    {
        public string Id { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
        public string NormalizedName { get; set; }
    }
}
