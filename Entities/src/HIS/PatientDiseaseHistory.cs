namespace Entities.HIS;

/// <summary>
/// بیماری های سابقه دار بیماران
/// </summary>
public class PatientDiseaseHistory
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
    /// کلید خارجی DiseaseHistoryId بودن
    /// </summary>
    public int DiseaseHistoryId { get; set; }

    /// <summary>
    /// سابقه بیماری
    /// </summary>
    public DiseaseHistory DiseaseHistory { get; set; }

    #endregion Property
}
