/*
 * Nested shapes for the answer. The top object holds result, and result holds doctorList. Each
 * item gives one doctor's national code, first name, last name and mobile as strings.
 */
namespace Entities.HIS.ThirdParty.Doctor
{
    /// <summary>
    /// Another HIS's answer with its doctor list.
    /// </summary>
    public class DoctorResponseDetalDto
    {
        public DoctorListResult result { get; set; }
    }

    public class DoctorListResult
    {
        public List<DoctorListItem> doctorList { get; set; }
    }

    public class DoctorListItem
    {
        public string nationalCode { get; set; }
        public string firstname { get; set; }
        public string lastname { get; set; }
        public string mobile { get; set; }
    }
}
