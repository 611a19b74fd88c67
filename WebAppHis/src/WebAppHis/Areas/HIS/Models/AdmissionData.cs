/*
 * Holds one admission's IDs, names, national code, date strings and admission type as settable
 * properties, with no logic of its own.
 */
using Entities.HIS;
using ViewModels.HIS;

namespace WebAppHis.Areas.HIS.Models;

public class AdmissionData
{
    public long AdmissionId { get; set; }
    public string FullName { get; set; }
    public int PatientId { get; set; }
    public string UnknownPatientName { get; set; }
    public string NationalCode { get; set; }
    /// <summary>
    /// Dates are kept as strings rather than DateTime values, so nothing here parses or checks
    /// their format.
    /// </summary>
    public string PersianDateIn { get; set; }
    public string PersianDateOut { get; set; }
    public string PersianVisitDate { get; set; }
    public AdmissionType AdmissionType { get; set; }
}
