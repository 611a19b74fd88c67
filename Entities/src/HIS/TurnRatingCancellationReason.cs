/*
 * A named cancellation reason; TurnRatingReception refers to it through its nullable
 * CancellationId.
 */
using Entities.BaseEntities;

namespace Entities.HIS;

public class TurnRatingCancellationReason : BaseEntity
{
    public int Id { get; set; }
    public string ReasonName { get; set; } = null!;
    public ICollection<TurnRatingReception> TurnRatingReception { get; set; } = null!;
}
