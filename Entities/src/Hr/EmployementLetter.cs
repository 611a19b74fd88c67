/*
 * A letter template with a title, body text, optional text and a start date.
 */
using Entities.BaseEntities;

namespace Entities.Hr
{
    /// <summary>
    /// درس مطالب نامه شاغلین
    /// </summary>
    public class EmployementLetter : BaseEntity
    {

        public int EmployementLetterID { get; set; }
        public string? Title { get; set; }
        public string? TextLetter { get; set; }
        /// <summary>
        /// StartDate is kept as a nullable string, not a DateTime.
        /// </summary>
        public string? StartDate { get; set; }
        public string? OptionalText { get; set; }
    }
}
