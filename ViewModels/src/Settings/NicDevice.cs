/*
 * Snapshot of one network interface: description, MAC, id, interface indexes stored as strings,
 * name, type, status, speed, multicast and receive-only flags, and two IP addresses as strings.
 */
using System.Net.NetworkInformation;

namespace ViewModels.Settings
{
    public class NicDevice
    {
        public string Description { get; set; }
        public string MAC { get; set; }
        public string Id { get; set; }
        public string IPv6LoopbackInterfaceIndex { get; set; }
        public bool IsReceiveOnly { get; set; }
        public string LoopbackInterfaceIndex { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Type and status reuse the System.Net.NetworkInformation enums rather than text.
        /// </summary>
        public NetworkInterfaceType NetworkInterfaceType { get; set; }
        public OperationalStatus OperationalStatus { get; set; }
        public long Speed { get; set; }
        public bool SupportsMulticast { get; set; }
        public string ServerIp { get; set; }
        public string RemoteIp { get; set; }
    }
}
