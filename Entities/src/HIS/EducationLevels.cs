/*
 * Lookup row pairing an EducationName with an EducationCode.
 */
using Entities.BaseEntities;

namespace Entities.HIS;

public class EducationLevels : BaseEntity
{
    public int Id { get; set; }
    public string EducationName { get; set; }
    public string EducationCode { get; set; }
}
