/*
 * Generic data access over one DbContext. Reads run their query at once and return materialized
 * lists. CreateAsync and Update only stage changes in the context. Those changes are written when
 * the context's owner saves, for example through UnitOfWork.Commit.
 */
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;

namespace Data.UnitOfWork
{
    public class BaseRepository<TEntity>(DbContext context) : IBaseRepository<TEntity> where TEntity : class
    {
        public async Task<TEntity> FindByIdAsync(object id)
        {
            // Returns null when no row has this key.
            return await context.Set<TEntity>().FindAsync(id);
        }

        public async Task<IEnumerable<TEntity>> FindByConditionAsync(Expression<Func<TEntity, bool>> filter = null,
            Func<IQueryable<TEntity>, IOrderedQueryable<TEntity>> orderBy = null, string includes = "")
        {
            IQueryable<TEntity> query = context.Set<TEntity>();
            if (filter != null)
                query = query.Where(filter);
            // includes is a comma-separated list of navigation paths. Null or empty adds none, and
            // spaces are trimmed, so "Claims, Roles" adds two includes. Filtering comes before the
            // includes, and ordering comes last.
            foreach (var include in (includes ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                query = query.Include(include);
            if (orderBy != null)
                query = orderBy(query);
            return await query.ToListAsync();
        }

        public async Task CreateAsync(TEntity entity)
        {
            await context.Set<TEntity>().AddAsync(entity);
        }

        public void Update(TEntity entity)
        {
            context.Set<TEntity>().Update(entity);
        }

        public async Task<IEnumerable<TEntity>> ExecWithStoreProcedureAsync(string sql, params object[] parameters)
        {
            // The SQL must return columns that fit TEntity's mapping. The parameters fill its
            // placeholders through FromSqlRaw.
            return await context.Set<TEntity>().FromSqlRaw(sql, parameters).ToListAsync();
        }
    }
}
