using System;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;

namespace Common.Utilities
{
    public static class QueryableExtensions
    {
        public static IQueryable<T> WhereIf<T>(this IQueryable<T> query, bool condition, Expression<Func<T, bool>> predicate)
            => condition ? query.Where(predicate) : query;

        /// <summary>orders by a "Field" or "Field desc" text</summary>
        public static IQueryable<T> OrderByDes<T>(this IQueryable<T> query, string orderBy)
            => string.IsNullOrWhiteSpace(orderBy) ? query : query.OrderBy(orderBy);
    }
}
