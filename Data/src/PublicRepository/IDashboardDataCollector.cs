namespace Data.PublicRepository
{
    /// <summary>
    /// Collects the managers' dashboard figures from each location's own SQL Server.
    /// </summary>
    public interface IDashboardDataCollector
    {
        /// <summary>
        /// Runs every dashboard procedure that has no data from the last two days and replaces its
        /// stored ReportsData rows in one save.
        /// </summary>
        Task<bool> GetDashboarDataCollector();
    }
}
