using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;

namespace Service
{
    internal static class RowReplacement
    {
        /// <summary>
        /// Saves the context; a refused write (a key or a constraint) becomes a failed result and
        /// the rows it would have added or removed are let go.
        /// </summary>
        public static async Task<IdentityResult> SaveRowsAsync(this DbContext context, CancellationToken cancellationToken = default)
        {
            try
            {
                await context.SaveChangesAsync(cancellationToken);
                return IdentityResult.Success;
            }
            catch (DbUpdateException e)
            {
                foreach (var entry in context.ChangeTracker.Entries().ToList())
                    if (entry.State == EntityState.Added)
                        entry.State = EntityState.Detached;
                    else if (entry.State == EntityState.Deleted)
                        entry.State = EntityState.Unchanged;
                return IdentityResult.Failed(new IdentityError { Code = nameof(DbUpdateException), Description = e.GetBaseException().Message });
            }
        }

        /// <summary>
        /// Makes an owner's rows hold exactly the given keys: rows of another key, and second rows
        /// of a key, are removed; a row is added for each key that has none. Nothing is saved.
        /// </summary>
        public static void ReplaceWith<TRow, TKey>(this DbSet<TRow> set, IEnumerable<TRow> current, IEnumerable<TKey> keys,
            Func<TRow, TKey> keyOf, Func<TKey, TRow> create) where TRow : class
        {
            var wanted = keys.ToHashSet();
            var kept = new HashSet<TKey>();
            foreach (var row in current)
                if (!wanted.Contains(keyOf(row)) || !kept.Add(keyOf(row)))
                    set.Remove(row);
            set.AddRange(wanted.Where(w => !kept.Contains(w)).Select(create));
        }

        /// <summary>
        /// The distinct values that are not blank, trimmed.
        /// </summary>
        public static List<string> CleanValues(IEnumerable<string> values)
        {
            return (values ?? []).Where(w => !string.IsNullOrWhiteSpace(w)).Select(s => s.Trim()).Distinct().ToList();
        }

        /// <summary>
        /// The distinct values that are whole numbers.
        /// </summary>
        public static List<int> ParseIds(IEnumerable<string> values)
        {
            return CleanValues(values).Select(s => int.TryParse(s, out var id) ? id : (int?)null)
                .Where(w => w.HasValue).Select(s => s.Value).Distinct().ToList();
        }
    }
}
