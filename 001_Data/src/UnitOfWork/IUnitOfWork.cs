namespace Data.UnitOfWork
{
    /// <summary>
    /// The unit of work over PortalDbContext. DashboardDataCollector receives it but calls none of
    /// its members; the service layer declares what it offers.
    /// </summary>
    public interface IUnitOfWork
    {
    }
}
