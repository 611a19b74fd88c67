/*
 * Base class holding the parent location id and name; LocationSetting extends it.
 */
namespace ViewModels.Settings
{
    public class SessionViewmodel
    {
        public int ParentLocationId { get; set; }

        public string ParentLocationName { get; set; }

    }
}
