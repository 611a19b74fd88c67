/*
 * Stores one named pattern with an int key and nothing else.
 */
using Entities.BaseEntities;

namespace Entities.HIS;

public class ServicePattern : BaseEntity
{
    public int Id { get; set; }
    public string PatternName { get; set; } = null!;

}
