/*
 * Lists a sickness type by name for one location; turn receptions point to it by its Id.
 */
using Entities.BaseEntities;
using Entities.LocationsEntities;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace Entities.HIS;

public class SicknessType : BaseEntity
{
    [JsonPropertyName("Id")]
    public int Id { get; set; }

    /// <summary>
    /// The JSON key begins with a space, so serialized output and incoming payloads must match it
    /// exactly.
    /// </summary>
    [JsonPropertyName(" نوع بیماری")]
    [Display(Name = "نوع بیماری")]
    public string TypeName { get; set; } = null!;


    public int LocationId { get; set; }
    public Locations Locations { get; set; } = null!;
    public ICollection<TurnRatingReception> TurnRatingReception { get; set; } = null!;

    [NotMapped]
    public int Row { get; set; }
}
