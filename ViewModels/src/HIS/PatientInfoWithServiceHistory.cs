/*
 * Combines a patient's identity and current admission with the services performed so far and a
 * reason, in one object.
 */
using System.Collections.Generic;

namespace ViewModels.HIS;

public class PatientInfoWithServiceHistory
{
    public long AdmissionId { get; set; }
    public int PatientId { get; set; }
    public string NationalCode { get; set; }
    public string FullName { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string PersianBirthDate { get; set; }
    public int Gender { get; set; }
    public string Image { get; set; }
    public string Age { get; set; }
    public int LocationId { get; set; }
    public string PatientDescription { get; set; }

    public string DoctorName { get; set; }

    #region History
    /// <summary>
    /// The property shares its type's name, which C# allows; it is null unless set.
    /// </summary>
    public List<ServicesPerformedCount> ServicesPerformedCount { get; set; }
    public string ReasonName { get; set; }
    public int? ReasonId { get; set; }
    #endregion

}
