/*
 * Settings for a local database: the initial catalog and the attached database file name.
 */
namespace ViewModels.Settings
{
    public class Localdb
    {
        public string InitialCatalog { get; set; }
        public string AttachDbFilename { get; set; }
    }
}
