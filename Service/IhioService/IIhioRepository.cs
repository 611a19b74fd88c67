using Service.IhioService.FetchSubPartner;

namespace Service.IhioService.IHIO_hrx
{
    /// <summary>
    /// The client of the insurer's (IHIO) web service.
    /// </summary>
    public interface IIhioRepository
    {
        Task<SubPartner> FetchSubPartner();
    }
}
