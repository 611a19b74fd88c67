/*
 * Settings that name a certificate file and its password for data protection.
 */
namespace ViewModels.Settings
{
    public class DataProtectionX509Certificate
    {
        public string FileName { get; set; }
        public string Password { get; set; }
    }
}
