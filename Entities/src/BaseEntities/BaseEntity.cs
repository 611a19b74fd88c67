/*
 * Supplies the columns shared by every entity derived from BaseEntity. These are a description;
 * who inserted, updated and deleted the row, and when; an active flag; a concurrency row version;
 * two client GUID strings; and the insert and update IP addresses. MedicalBaseEntities adds a
 * Display-labelled Id whose type each subclass chooses, such as int for OrganPolicy.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Security;
using System.Text.Json.Serialization;

namespace Entities.BaseEntities
{
    public abstract class BaseEntity:IEntity
    {
        [MaxLength(500)]
        [Display(Name ="توضیحات : ")]
        [JsonPropertyName("توضیحات")]
        public string? Description { get; set; }

        [MaxLength(450)]
        [Display(Name ="ایجادکننده:")]
        public string? InsertBy { get; set; }

        [MaxLength(450)]
        [Display(Name = "InsertedByUser")]
        public string? InsertedBy { get; set; }

        [MaxLength(450)]
        [Display(Name ="UpdatedBy")]
        public string? UpdatedBy { get; set; }



        /// <summary>
        /// The DefaultValue text is a SQL Server expression. Converting GETDATE to style 120 text
        /// and back drops fractions of a second, so 10:15:30.457 becomes 10:15:30.
        /// </summary>
        [Display(Name ="زمان ایجاد:")]
        [DefaultValue("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))")]

        public DateTime InsertDate { get; set; }
        [MaxLength(450)]
        [Display(Name ="بروز رسانی کننده:")]
        public string? UpdateBy { get; set; }

        [Display(Name ="زمان بروزرسانی:")]
        public DateTime? UpdateDate { get; set; }
        /// <summary>
        /// DeleteBy is also the key that AuditEntry.ToAudit checks in order to end a change line
        /// with a Persian note instead of ";\n".
        /// </summary>
        [MaxLength(450)]
        [Display(Name = "حذف کننده:")]
        public string? DeleteBy { get; set; }

        [Display(Name = "زمان حذف:")]
        public DateTime? DeleteDate { get; set; }

        [Display(Name = "وضعیت فعال / غیر فعال")]
        [JsonPropertyName("IsActive")]
        public bool IsActive { get; set; }

        /// <summary>
        /// Timestamp makes this EF Core's concurrency token, which SQL Server maintains as
        /// rowversion. JsonIgnore keeps it out of JSON output.
        /// </summary>
        [Timestamp]
        [JsonIgnore]
        public byte[] RowVersion { get; set; }

        [JsonIgnore]
        public string? GuidClient { get; set; }

        [JsonIgnore]
        public string? GuidController { get; set; }

        [MaxLength(50)]
        public string? InsertIpAddress { get; set; }

        [MaxLength(50)]
         public string? UpdateIpAddress { get; set; }

        /// <summary>
        /// NotMapped means this value is never stored and only carries a value in memory.
        /// JsonIgnore also keeps it out of JSON.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public string? ActionName { get; set; }

    }

   public  class MedicalBaseEntities<T> : BaseEntity
    {
        [Display(Name = "شناسه")]
        public T Id { get; set; }
    }
}
