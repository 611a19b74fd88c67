using System.ComponentModel;

namespace Entities.HIS
{
    /// <summary>
    /// A centre's settings for the accounting of its providers: the contractor that their
    /// services are paid through.
    /// </summary>
    [Description("پارامترهای پایه مرکز")]
    public class BaseHealthParameter
    {
        public int Id { get; set; }
        public int LocationId { get; set; }
        public Guid ProviderContractorId { get; set; }
    }
}
