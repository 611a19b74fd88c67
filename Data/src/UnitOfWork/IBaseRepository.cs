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

        /// <summary>
        /// The rows a stored procedure returns: <paramref name="sql"/> names it with {0}, {1}, ...
        /// for the parameters, which go to the server as parameters.
        /// </summary>
        Task<IEnumerable<TEntity>> ExecWithStoreProcedureAsync(string sql, params object[] parameters);
    }
}
