using System;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Reflection;
using Microsoft.AspNetCore.Http;

namespace Common.Utilities
{
    public static class QueryableExtensions
    {
        public static IQueryable<T> WhereIf<T>(this IQueryable<T> query, bool condition, Expression<Func<T, bool>> predicate)
            => condition ? query.Where(predicate) : query;

        /// <summary>
        /// Keeps the rows whose properties match the request's query values of the same name
        /// (case ignored): text properties containing the value, others equal to it. Query keys
        /// that name no property, or have no value, are ignored.
        /// </summary>
        public static IQueryable<T> Filter<T>(this IQueryable<T> query, HttpContext httpContext)
        {
            foreach (var (key, values) in httpContext?.Request.Query ?? new QueryCollection())
            {
                var property = typeof(T).GetProperty(key, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                var text = values.ToString();
                if (property == null || string.IsNullOrWhiteSpace(text))
                    continue;
                var row = Expression.Parameter(typeof(T), "w");
                var member = Expression.Property(row, property);
                Expression test;
                if (property.PropertyType == typeof(string))
                    test = Expression.Call(member, nameof(string.Contains), null, Expression.Constant(text));
                else
                {
                    var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                    object value;
                    try { value = type.IsEnum ? Enum.Parse(type, text, true) : Convert.ChangeType(text, type); }
                    catch (Exception) { continue; }
                    test = Expression.Equal(member, Expression.Constant(value, property.PropertyType));
                }
                query = query.Where(Expression.Lambda<Func<T, bool>>(test, row));
            }
            return query;
        }

        /// <summary>orders by a "Field" or "Field desc" text</summary>
        public static IQueryable<T> OrderByDes<T>(this IQueryable<T> query, string orderBy)
            => string.IsNullOrWhiteSpace(orderBy) ? query : query.OrderBy(orderBy);
    }
}
