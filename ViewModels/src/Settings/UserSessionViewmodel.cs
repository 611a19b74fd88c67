/*
 * Session data for a user: parent location id and name, user id, full name and an optional
 * PcPosId.
 */
namespace ViewModels.Settings
{
    public class UserSessionViewmodel
    {
        public int ParentLocationId { get; set; }

        public string ParentLocationName { get; set; }

        public string UserId { get; set; }

        public string FullName { get; set; }

        public int? PcPosId { get; set; }
    }
}
