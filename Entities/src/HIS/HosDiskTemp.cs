/*
 * Standalone flat row with no BaseEntity base and no navigation properties. It holds a long Id and
 * a long run of short-named string and number properties. A few plainly named fields carry a
 * ParentLocationId, a PatientId, an AdmissionId and a FromDate to ToDate span.
 */
namespace Entities.HIS;

public class HosDiskTemp
{
    public long Id { get; set; }
    public long? BA { get; set; }
    public string? BB { get; set; }
    public string? BC { get; set; }
    public string? BD { get; set; }
    public string? BE { get; set; }
    public string? BF { get; set; }
    public string? BG { get; set; }
    public int BH { get; set; }
    public string? BI { get; set; }
    public string? BJ { get; set; }
    public string? BK { get; set; }
    public int BL { get; set; }
    public int BM { get; set; }
    public string? RelationName { get; set; }
    public int BN { get; set; }
    public string? BO { get; set; }
    public string? BP { get; set; }
    public string? BQ { get; set; }
    public int BR { get; set; }
    public string? BS { get; set; }
    public int BT { get; set; }
    public string? BU { get; set; }
    public int BV { get; set; }
    public string? BW { get; set; }
    public string? BX { get; set; }
    public string? CB { get; set; }
    public string? EB { get; set; }
    public string? BY_ { get; set; }
    public long BZ { get; set; }
    public long BAA { get; set; }
    public long BAB { get; set; }
    public long BAC { get; set; }
    public long BAF { get; set; }
    public int? BBB { get; set; }
    public int GA { get; set; }
    public string? GB { get; set; }
    public int GC { get; set; }
    public long GD { get; set; }
    public long GE { get; set; }
    public long GF { get; set; }
    public long GG { get; set; }
    public long GH { get; set; }
    public long GI { get; set; }
    /// <summary>
    /// These are plain id values rather than navigation properties, so this row loads no location,
    /// patient or admission by itself.
    /// </summary>
    public int ParentLocationId { get; set; }
    public long PatientId { get; set; }
    public long AdmissionId { get; set; }
    /// <summary>
    /// Both dates are non-nullable, so an unassigned one reads as DateTime.MinValue instead of
    /// null.
    /// </summary>
    public DateTime FromDate { get; set; }
    public DateTime ToDate { get; set; }
}
