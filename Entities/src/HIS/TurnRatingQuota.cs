/*
 * Assigns a named quota to one patient within one turn. TurnRatingRkQuotaDetail rows break it down
 * by lot and quantity.
 */
using Entities.BaseEntities;
using System.ComponentModel.DataAnnotations;

namespace Entities.HIS;

public class TurnRatingQuota : BaseEntity
{
    [Display(Name = "Id")]
    public long Id { get; set; }

    [Display(Name = "عنوان سهمیه")]
    public string QuotaName { get; set; } = null!;
    /// <summary>
    /// TurnId is a long, matching the type of TurnRatingReception.Id.
    /// </summary>
    public long TurnId { get; set; }

    public TurnRatingReception TurnRatingReception { get; set; } = null!;
    public int PatientId { get; set; }

    public Patient Patient { get; set; } = null!;

    public ICollection<TurnRatingRkQuotaDetail> TurnRatingRkQuotaDetails { get; set; } = null!;
}
