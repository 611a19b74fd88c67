/*
 * Settings describing the administrator account to seed: login name, password, email, role, and
 * first and last names.
 */
namespace ViewModels.Settings
{
    public class AdminUserSeed
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string Email { get; set; }
        public string RoleName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }
}
