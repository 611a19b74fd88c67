/*
 * Stores one change log entry: a string id, the database name, and the before and after values as
 * text.
 */
using System.ComponentModel.DataAnnotations;
using Entities.BaseEntities;

namespace Entities.PublicEntities;

public class AppLogHistory : BaseEntity
{
    public string Id { get; set; }

    public string DbName { get; set; }

    public string OriginalValues { get; set; }

    public string ChangedValues { get; set; }
}
