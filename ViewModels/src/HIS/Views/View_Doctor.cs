namespace ViewModels.HIS.Views
{
    /// <summary>
    /// A doctor and the specialty (field) the doctor works in.
    /// </summary>
    public class View_Doctor
    {
        public int DoctorId { get; set; }
        public int DoctorFieldId { get; set; }
    }
}
