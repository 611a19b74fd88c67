/*
 * Records one published application version as major, middle and minor integer parts, with a name
 * of at most 100 characters, an update type and a publish date.
 */
using System.ComponentModel.DataAnnotations;
using Entities.BaseEntities;

namespace Entities.LocationsEntities;

public class AppVersionHistory : BaseEntity
{
    public int Id { get; set; }

    public int MinorVersion { get; set; }
    public int MajorVersion { get; set; }

    public int MiddleVersion { get; set; }

    [MaxLength(100)]
    public string Name { get; set; }

    public VersionUpdateType UpdateType { get; set; }

    public DateTime PublishDate { get; set; }
}
