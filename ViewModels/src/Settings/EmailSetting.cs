/*
 * Mail settings: account username and password, an email address, a host and a port.
 */
namespace ViewModels.Settings
{
    public class EmailSetting
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string Email { get; set; }
        public string Host { get; set; }
        public int Port { get; set; }
    }
}
