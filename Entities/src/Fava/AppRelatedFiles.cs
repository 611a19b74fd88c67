/*
 * Stores an extra file as bytes with its extension and name, optionally tied to an AppChangeLog
 * through the nullable AppLogId.
 */
using Entities.BaseEntities;

namespace Entities.Fava;

public class AppRelatedFiles : BaseEntity
{
    public int Id { get; set; }
    public byte[] Data { get; set; } = null!;
    public string Extention { get; set; } = null!;
    public string FileName { get; set; } = null!;
    public int? AppLogId { get; set; }
    public AppChangeLog? AppChangeLog { get; set; }
}
