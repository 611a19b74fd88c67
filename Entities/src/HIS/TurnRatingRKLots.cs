/*
 * Describes a lot with its code, name, unit and category, a decimal Mojodi and an int IsActive.
 * Lot events and quota details refer to it.
 */
using Entities.BaseEntities;

namespace Entities.HIS;

public class TurnRatingRKLots : BaseEntity
{

    public long Id { get; set; }
    public long? CategoryId { get; set; }

    public long UnitId { get; set; }

    public long LotId { get; set; }
    public string LotCode { get; set; } = null!;
    public string LotName { get; set; } = null!;
    public string UnitName { get; set; } = null!;

    /// <summary>
    /// Nothing here lowers Mojodi when events or quota details are saved.
    /// </summary>
    public decimal Mojodi { get; set; }

    public string CategoryName { get; set; } = null!;
    public int IsActive { get; set; }

    public ICollection<TurnRatingRKLotEvent> TurnRatingRKLotEvents { get; set; } = null!;
    public ICollection<TurnRatingRkQuotaDetail> TurnRatingRkQuotaDetails { get; set; } = null!;
}
