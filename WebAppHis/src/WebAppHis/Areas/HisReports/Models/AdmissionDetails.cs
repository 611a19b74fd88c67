/*
 * Holds one patient's identity fields with a single admission's id and date, the date kept as a
 * string.
 */
namespace WebAppHis.Areas.HisReports.Models;

public class AdmissionDetails
{
    public int PatientId { get; set; }
    public string NationalCode { get; set; }
    public string FullName { get; set; }
    public int AdmissionId { get; set; }
    public string AdmisionDate { get; set; }
}
