using System.ComponentModel;

namespace Entities.HIS
{
    /// <summary>
    /// The web service of another HIS that a centre's doctors are read from, and its login.
    /// </summary>
    [Description("سرویس HIS دیگر")]
    public class HisServerSender
    {
        public int Id { get; set; }
        public int LocationServiceId { get; set; }
        public string? INFOPROV { get; set; }
        public string? Ip { get; set; }
        public int LocationsId { get; set; }
        public string? UserName { get; set; }
        public string? Password { get; set; }
        public string? Organization { get; set; }
        public DateTime RegisterDate { get; set; }
    }
}
