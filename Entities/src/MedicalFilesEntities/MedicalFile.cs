/*
 * Holds the audit base for medical documents, a generic id-carrying base, the medical file itself
 * and its category. BaseEntityMedical records who inserted, updated or deleted a row and when. It
 * also carries an active flag, a row version and the client IP addresses. MedicalFile adds the
 * patient national code, locations, an optional admission, a title, image bytes and a file name.
 * It also points to an optional MedicalFileCategory, which lists its files in return.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using Entities.BaseEntities;
using Entities.HIS;
using Entities.IdentityEntities;

namespace Entities.MedicalFilesEntities;

public abstract class BaseEntityMedical : IEntityMedical
{
    [MaxLength(500), Display(Name = "توضیحات : "), JsonPropertyName("توضیحات")]
    public string Description { get; set; }

    [MaxLength(450)]
    [Display(Name = "ایجادکننده:")]
    public string InsertBy { get; set; }

    [MaxLength(450)]
    [Display(Name = "InsertedByUser")]
    public string InsertedBy { get; set; }


    [MaxLength(450)]
    [Display(Name = "UpdatedBy")]
    public string UpdatedBy { get; set; }

    [Display(Name = "زمان ایجاد:")]
    [DefaultValue("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))")]
    public DateTime InsertDate { get; set; }

    [MaxLength(450)]
    [Display(Name = "بروز رسانی کننده:")]
    public string UpdateBy { get; set; }

    [Display(Name = "زمان بروزرسانی:")]
    public DateTime? UpdateDate { get; set; }

    [MaxLength(450)]
    [Display(Name = "حذف کننده:")]
    public string DeleteBy { get; set; }

    [Display(Name = "زمان حذف:")]
    public DateTime? DeleteDate { get; set; }


    [Display(Name = "وضعیت فعال / غیر فعال")]
    [JsonPropertyName(nameof(IsActive))]
    public bool IsActive { get; set; }


    /// <summary>
    /// Row version used as a concurrency token; kept out of JSON.
    /// </summary>
    [Timestamp]
    [JsonIgnore]
    public byte[] RowVersion { get; set; }

    [JsonIgnore]
    public string GuidClient { get; set; }

    [JsonIgnore]
    public string GuidController { get; set; }

    [MaxLength(50)]
    public string InsertIpAddress { get; set; }
    [MaxLength(50)]
    public string UpdateIpAddress { get; set; }

    /// <summary>
    /// Not mapped to a column and not serialized, so ActionName lives only on the in-memory object.
    /// </summary>
    [NotMapped]
    [JsonIgnore]
    public string ActionName { get; set; }
}
/// <summary>
/// Generic base whose Id type is chosen by the derived class; for example,
/// MedicalBaseEntities&lt;long&gt; gives a long Id.
/// </summary>
public class MedicalBaseEntities<T> : BaseEntity
{
    [Display(Name = "شناسه")]
    public T Id { get; set; }
}

[Description("اسناد پزشکی")]
public class MedicalFile : BaseEntityMedical
{
    public long Id { get; set; }

    public string NationalCode { get; set; }
    public int ParentLocationId { get; set; }
    public int LocationId { get; set; }
    public long? AdmissionId { get; set; }

    [MaxLength(100),Display(Name ="عنوان")]
    public string Title { get; set; }
    public byte[]? Image { get; set; }
    public double StdDev { get; set; }
    [MaxLength(100)]
    public string FileName { get; set; }
    /// <summary>
    /// Nullable, so a file may have no category and MedicalFileCategory then stays unset.
    /// </summary>
    public int? CategoryId { get; set; }
    public MedicalFileCategory MedicalFileCategory { get; set; }
}
public class MedicalFileCategory : BaseEntity
{
    public int Id { get; set; }
    public string CategoryName { get; set; }
    public ICollection<MedicalFile> MedicalFiles { get; set; }
}
