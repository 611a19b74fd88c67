using System.Linq.Expressions;

namespace Data.UnitOfWork
{
    public interface IBaseRepository<TEntity> where TEntity : class
    {
        Task<TEntity> FindByIdAsync(object id);

        /// <summary>
        /// The rows that match the filter, in the given order, with the comma-separated
        /// navigations of <paramref name="includes"/> loaded.
        /// </summary>
        Task<IEnumerable<TEntity>> FindByConditionAsync(Expression<Func<TEntity, bool>> filter = null,
            Func<IQueryable<TEntity>, IOrderedQueryable<TEntity>> orderBy = null, string includes = "");

        Task CreateAsync(TEntity entity);
        void Update(TEntity entity);
    }
}
