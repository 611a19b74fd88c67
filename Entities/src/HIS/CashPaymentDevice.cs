/*
 * Configures a payment device with a title, terminal id, network address and subnet mask, device
 * type and PSP type, assigned to one location.
 */
using Entities.BaseEntities;
using Entities.LocationsEntities;

namespace Entities.HIS
{
    public class CashPaymentDevice : BaseEntity
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string TerminalId { get; set; }
        /// <summary>
        /// The IP address and subnet mask are kept as plain strings and are not checked by any
        /// annotation here.
        /// </summary>
        public string IPAddress { get; set; }
        public string SubNetMask { get; set; }
        public CashPaymentDeviceType CashPaymentDeviceType { get; set; }
        public PSPType PSPType { get; set; }
        /// <summary>
        /// شناسه بخش
        /// </summary>
        public int LocationId { get; set; }
        public Locations Locations { get; set; }


       

    }
}
