/*
 * Stores an uploaded training file in the database: its bytes in Data, with extension, type and
 * name, plus a title and a change date. File is an IFormFile marked NotMapped, so the upload
 * itself is never stored, and its content reaches the database only through Data. Row is likewise
 * not stored.
 */
using Common;
using Common.Utilities;
using Entities.BaseEntities;
using Microsoft.AspNetCore.Http;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Entities.Fava
{
    [Description("فایلهای آموزشی")]
    public class TrainingFile : BaseEntity
    {
        [JsonPropertyName("Id")]
        public int Id { get; set; }

        [MaxLength(100)]
        [Display(Name = "عنوان")]
        public string Title { get; set; }

        public DateTime ChangeDate { get; set; }

        [NotMapped]
        public IFormFile File { get; set; }

        public byte[] Data { get; set; }

        [MaxLength(50)]
        public string Extension { get; set; }

        [MaxLength(20)]
        public string FileType { get; set; }

        [MaxLength(100)]
        public string FileName { get; set; }

        [NotMapped]
        public int Row { get; set; }
    }
}
