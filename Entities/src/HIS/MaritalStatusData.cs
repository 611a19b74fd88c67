/*
 * Lookup row naming a marital status, with an optional SepasMaritalStatusCode.
 */
using Entities.BaseEntities;

namespace Entities.HIS;

public class MaritalStatusData : BaseEntity
{
    public int Id { get; set; }
    public string MaritalName { get; set; }
    public int? SepasMaritalStatusCode { get; set; }
}
