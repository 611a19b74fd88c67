/*
 * Books one turn for a patient at a location. It records date and time, status and call outcome,
 * plus an optional insurer, sickness type, admission reason, provider and cancellation reason. Lot
 * events and quotas are attached to it. PatientId, LocationId and ParentLocationId are
 * non-nullable ints, and every other key may be left null.
 */
using Entities.BaseEntities;
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using System.ComponentModel.DataAnnotations.Schema;

namespace Entities.HIS;

public class TurnRatingReception : BaseEntity
{
    public long Id { get; set; }
    /// <summary>
    /// TurnDate is a DateTime while TurnTime holds the booked time as text, and the entity never
    /// merges them.
    /// </summary>
    public DateTime TurnDate { get; set; }
    public DateTime? CallDate { get; set; }

    /// <summary>
    /// IsCallAccept is a nullable bool, so null, true and false are three distinct stored states.
    /// </summary>
    public bool? IsCallAccept { get; set; }
    public TurnRateStatus TurnRateStatus { get; set; }

    public string? ProviderId { get; set; }
    public User Provider { get; set; } = null!;
    public int? ReasonId { get; set; }
    public AdmissionReason AdmissionReason { get; set; } = null!;
    public int PatientId { get; set; }
    public Patient Patients { get; set; } = null!;

    /// <summary>
    /// ParentLocationId has no navigation, unlike LocationId.
    /// </summary>
    public int ParentLocationId { get; set; }
    public int LocationId { get; set; }
    public Locations Locations { get; set; } = null!;

    [ForeignKey("InsurerID")]
    public int? InsurerId { get; set; }
    public Insurer Insurers { get; set; } = null!;

    public int? SicknessTypeId { get; set; }
    public SicknessType SicknessType { get; set; } = null!;

    public int? CancellationId { get; set; }
    public TurnRatingCancellationReason TurnRatingCancellationReason { get; set; } = null!;
    /// <summary>
    /// Reception turn (TurnRating) or veterans' quota (Qouta); null on rows saved without one.
    /// </summary>
    public TurnRatingType? TurnRatingType { get; set; }
    /// <summary>
    /// The booked time of day as the form gives it, e.g. "10:30".
    /// </summary>
    public string? TurnTime { get; set; }
    public string? MobileNumber { get; set; }
    /// <summary>
    /// Price, Sum, TurnNumber and TurnRateNumber are stored as given; none of them is computed
    /// here.
    /// </summary>
    public decimal? Price { get; set; }
    public long? AdmissionNumber { get; set; }
    public string? Code { get; set; }
    public decimal? Sum { get; set; }
    public int? TurnNumber { get; set; }
    public int? TurnRateNumber { get; set; }
    public ICollection<TurnRatingRKLotEvent> TurnRatingRkLotEvent { get; set; } = null!;
    public ICollection<TurnRatingQuota> TurnRatingQuota { get; set; } = null!;

}
