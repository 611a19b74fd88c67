using System.ComponentModel;

namespace Entities.HIS
{
    /// <summary>
    /// A centre as another HIS knows it, with the web service it is read through.
    /// </summary>
    [Description("بیمارستان در HIS دیگر")]
    public class Hospital
    {
        public int Id { get; set; }
        public int LocationServiceId { get; set; }
        public int LocationsId { get; set; }
        public int Hospitalkind { get; set; }
        public string? HISPROV { get; set; }
        public string? IP { get; set; }
        public DateTime RegisterDate { get; set; }
        public int HisServerSenderId { get; set; }
        public HisServerSender HisServerSender { get; set; }
    }
}
