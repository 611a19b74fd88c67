/*
 * Holds an application change-log entry: a title of up to 100 characters, a change date, and one
 * attached file stored as bytes along with its extension, type and name.
 */
using Entities.BaseEntities;
using Microsoft.AspNetCore.Http;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace Entities.Fava;

[Description("تغییرات نرم افزار")]
public class AppChangeLog : BaseEntity
{
    [JsonPropertyName("Id")]
    public int Id { get; set; }

    [MaxLength(100)]
    [Display(Name = "عنوان")]
    public string Title { get; set; } = null!;

    public DateTime ChangeDate { get; set; }

    /// <summary>
    /// File is NotMapped, so EF Core stores nothing of the upload itself. In the table, only Data
    /// holds file bytes.
    /// </summary>
    [NotMapped]
    public IFormFile? File { get; set; }
    public byte[] Data { get; set; }

    [MaxLength(50)]
    public string Extension { get; set; } = null!;

    [MaxLength(20)]
    public string FileType { get; set; } = null!;

    [MaxLength(100)]
    public string FileName { get; set; } = null!;
    [NotMapped]
    public int Row { get; set; }
}
