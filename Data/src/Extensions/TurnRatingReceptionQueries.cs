using Entities.HIS;

namespace Data
{
    /// <summary>
    /// The search of the turn-rating lists.
    /// </summary>
    public static class TurnRatingReceptionQueries
    {
        /// <summary>
        /// The turns whose patient's last name, first name or national code contains the text;
        /// all of them when the text is empty.
        /// </summary>
        public static IQueryable<TurnRatingReception> SearchFor(this IQueryable<TurnRatingReception> turns, string searchText) =>
            string.IsNullOrEmpty(searchText)
                ? turns
                : turns.Where(w => w.Patients.LastName.Contains(searchText) || w.Patients.FirstName.Contains(searchText)
                                   || w.Patients.NationalCode.Contains(searchText));
    }
}
