/*
 * Holds one patient row, and PatientViews lets an instance also carry a list of further rows of
 * the same shape.
 */
using System.Collections.Generic;

namespace WebAppHis.Areas.HisReports.Models;

public class PatientView
{
    public string NationalCode { get; set; }
    public string FullName { get; set; }
    public int PatientId { get; set; }
    public int AdmissionId { get; set; }
    public string AdmisionDate { get; set; }
    public List<PatientView> PatientViews { get; set; }
}
