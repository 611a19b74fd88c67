namespace Data.UnitOfWork
{
    /// <summary>
    /// The unit of work over PortalDbContext: one repository per entity type, saved together by
    /// Commit.
    /// </summary>
    public interface IUnitOfWork
    {
        IBaseRepository<TEntity> BaseRepository<TEntity>() where TEntity : class;
        Task Commit();
    }
}
