/*
 * Stores a whole-number Percentage alongside a collection of Insurer rows.
 */
using Entities.BaseEntities;

namespace Entities.HIS;

public class InsurerOptilanPercentage
{
    public int Id { get; set; }
    public int Percentage { get; set; }

    public ICollection<Insurer> Insurers { get; set; }
}
