/*
 * Temporary sync row for one ward stay of an admission: room, bed, entry date and an optional exit
 * date, plus push metadata from the sending server.
 */
using System.ComponentModel.DataAnnotations;
using Entities.BaseEntities;
using Entities.HIS;

namespace Entities.SyncData;

public class TempAdmissionWardDetail : BaseEntity, IPushTempDataEntity<long>
{

    public long Id { get; set; }
    public long AdmissionId { get; set; }
    public TempAdmission? TempAdmission { get; set; }
    [MaxLength(100)]
    public string RoomName { get; set; }
    public int BedId { get; set; }

    [System.ComponentModel.Description("تاریخ ورود به بخش")]
    public DateTime StartDate { get; set; }

    /// <summary>
    /// Nullable, so a stay can be stored with no exit date.
    /// </summary>
    [System.ComponentModel.Description("تاریخ خروج از بخش")]
    public DateTime? EndDate { get; set; }


    #region ثبت کننده خدمت

    /// <summary>
    /// These fields record when the row was pushed, from which IP and server, and under which trace
    /// id.
    /// </summary>
    public DateTime? PushDateTime { get; set; }
    public string IpAddress { get; set; }
    public long TraceId { get; set; }
    public string ServerName { get; set; }

    #endregion

}
