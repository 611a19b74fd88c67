using Service.HisRepository.Interfaces;

namespace Service
{
    /// <summary>
    /// The repositories that a controller reaches through one field.
    /// </summary>
    public interface IServiceWrapper
    {
        IMasterServiceRepository MasterService { get; }
    }

    public class ServiceWrapper(IMasterServiceRepository masterService) : IServiceWrapper
    {
        public IMasterServiceRepository MasterService { get; } = masterService;
    }
}
