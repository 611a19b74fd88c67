/*
 * A payroll deduction entry with a title and letter text.
 */
using Entities.BaseEntities;

namespace Entities.Hr
{
    public class PayRollDeduction : BaseEntity
    {
        public int PayRollDeductionID { get; set; }
        public string? Title { get; set; }
        public string? TextLetter { get; set; }
    }
}
