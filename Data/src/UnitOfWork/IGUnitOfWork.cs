using Microsoft.EntityFrameworkCore;

namespace Data.UnitOfWork
{
    /// <summary>
    /// The unit of work over one of the program's contexts, as IUnitOfWork is over PortalDbContext.
    /// </summary>
    public interface IGUnitOfWork<TContext> where TContext : DbContext
    {
        IBaseRepository<TEntity> BaseRepository<TEntity>() where TEntity : class;
    }
}
