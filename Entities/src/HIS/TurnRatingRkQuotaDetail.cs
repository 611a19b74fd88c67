/*
 * Allots an int quantity of one lot to one quota, linking TurnRatingRKLots and TurnRatingQuota.
 */
using Entities.BaseEntities;

namespace Entities.HIS;

public class TurnRatingRkQuotaDetail : BaseEntity
{
    public long Id { get; set; }

    public int Qty { get; set; }

    public long LotId { get; set; }
    public TurnRatingRKLots TurnRatingRKLots { get; set; } = null!;

    public long QuotaId { get; set; }
    public TurnRatingQuota TurnRatingQuota { get; set; } = null!;
}
