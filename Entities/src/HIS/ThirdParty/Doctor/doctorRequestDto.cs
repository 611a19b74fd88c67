namespace Entities.HIS.ThirdParty.Doctor
{
    /// <summary>
    /// A page of another HIS's doctor list: how many doctors, and which page.
    /// </summary>
    public class doctorRequestDto
    {
        public int counts { get; set; }
        public int page { get; set; }
    }
}
