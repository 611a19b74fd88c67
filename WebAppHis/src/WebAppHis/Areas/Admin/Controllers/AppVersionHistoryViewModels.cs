/*
 * Holds app version history data for the Admin area in two plain classes: one that a create or
 * edit form binds to, and one for list rows that adds a row number and an update-type display
 * name. Neither class has any logic. Validation comes only from the attributes, such as the
 * 100-character limit on Name. JSON keys come from JsonPropertyName where it is given.
 */
using Entities.LocationsEntities;
using System.ComponentModel.DataAnnotations;
using ViewModels.CommonViewModels;

namespace WebAppHis.Areas.Admin.Controllers;

public class AppVersionHistoryCreateOrEdit
{
    [System.Text.Json.Serialization.JsonPropertyName("Id")]
    public int Id { get; set; }

    [System.ComponentModel.DataAnnotations.Display(Name = "وضعیت")]
    [System.Text.Json.Serialization.JsonPropertyName("IsActive")]
    public bool IsActive { get; set; }

    /// <summary>
    /// The JSON key here is the Persian label, not "Description". AppVersionHistoryViewmodel writes
    /// its Description under "Description", so the two classes do not share this key.
    /// </summary>
    [Display(Name = "توضیحات")]
    [System.Text.Json.Serialization.JsonPropertyName("توضیحات")]

    public virtual string Description { get; set; }
    public int MinorVersion { get; set; }
    public int MajorVersion { get; set; }
    public int MiddleVersion { get; set; }

    [MaxLength(100)]
    public string Name { get; set; }
    public string PersianPublishDate { get; set; }
    public VersionUpdateType UpdateType { get; set; }

}

public class AppVersionHistoryViewmodel : CommonViewmodel
{
    [System.Text.Json.Serialization.JsonPropertyName("Id")]
    public int Id { get; set; }

    /// <summary>
    /// Row uses a Persian JSON key. IsActive below has no JsonPropertyName, so its key follows the
    /// serializer's naming policy.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("ردیف")]
    public int Row { get; set; }
    public int MinorVersion { get; set; }
    public int MajorVersion { get; set; }
    public int MiddleVersion { get; set; }

    [MaxLength(100)]
    public string Name { get; set; }
    public VersionUpdateType UpdateType { get; set; }

    [System.ComponentModel.DisplayName("UpdateTypeName")]
    [System.Text.Json.Serialization.JsonPropertyName("UpdateTypeName")]
    public string UpdateTypeName { get; set; }

    [System.ComponentModel.DisplayName("توضیحات")]
    [System.Text.Json.Serialization.JsonPropertyName("Description")]
    public string Description { get; set; }

    [System.ComponentModel.DisplayName("PersianPublishDate")]
    [System.Text.Json.Serialization.JsonPropertyName("PersianPublishDate")]
    public string PersianPublishDate {  get; set; }

    [System.ComponentModel.DisplayName("وضعیت")]
    public bool IsActive { get; set; }
}
