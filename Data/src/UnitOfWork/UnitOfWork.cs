/*
 * Hands out repositories that all share one PortalDbContext. Commit writes everything they staged
 * in a single SaveChangesAsync call.
 */
namespace Data.UnitOfWork
{
    public class UnitOfWork(PortalDbContext context) : IUnitOfWork
    {
        public IBaseRepository<TEntity> BaseRepository<TEntity>() where TEntity : class
        {
            return new BaseRepository<TEntity>(context);
        }

        public async Task Commit()
        {
            await context.SaveChangesAsync();
        }
    }
}
