/*
 * Records a quantity of one lot used for one turn. Its nullable IsPrepared flag keeps null
 * distinct from false.
 */
using Entities.BaseEntities;

namespace Entities.HIS;

public class TurnRatingRKLotEvent : BaseEntity
{
    public long Id { get; set; }

    public int Qty { get; set; }

    public bool? IsPrepared { get; set; }

    public long LotId { get; set; }
    public TurnRatingRKLots TurnRatingRKLots { get; set; } = null!;

    public long TurnId { get; set; }
    public TurnRatingReception TurnRatingReception { get; set; } = null!;

}
