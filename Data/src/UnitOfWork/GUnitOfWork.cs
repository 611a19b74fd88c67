/*
 * Builds a new BaseRepository over the given DbContext type on every call. This class has no
 * commit step of its own.
 */
using Microsoft.EntityFrameworkCore;

namespace Data.UnitOfWork
{
    public class GUnitOfWork<TContext>(TContext context) : IGUnitOfWork<TContext> where TContext : DbContext
    {
        public IBaseRepository<TEntity> BaseRepository<TEntity>() where TEntity : class
        {
            return new BaseRepository<TEntity>(context);
        }
    }
}
