namespace Entities.HIS;

/// <summary>
/// جراحی های سابقه دار بیماران
/// </summary>
public class PatientSurgeryHistory
{
    #region Property

    /// <summary>
    /// کلید خارجی PatientID بودن
    /// </summary>
    public int PatientId { get; set; }

    /// <summary>
    /// بیمار
    /// </summary>
    public Patient Patient { get; set; }

    /// <summary>
    /// کلید خارجی SurgeryHistoryId بودن
    /// </summary>
    public int SurgeryHistoryId { get; set; }

    /// <summary>
    /// سابقه جراحی
    /// </summary>
    public SurgeryHistory SurgeryHistories { get; set; }

    #endregion Property
}
