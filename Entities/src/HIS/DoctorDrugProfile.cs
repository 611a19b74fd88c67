/*
 * A doctor owns named DoctorDrugProfile lists, and each list holds detail rows that each point to
 * one MasterService. Doctors and MasterService both expose the reverse collections, so the doctor,
 * profile, detail and service chain can be walked from either end.
 */
using Entities.BaseEntities;

namespace Entities.HIS;


public class DoctorDrugProfile : BaseEntity
{
    public int Id { get; set; }
    public string? Name { get; set; }
    public int DoctorId { get; set; }
    public Doctors Doctors { get; set; }
    public ICollection<DoctorDrugProfileDetails> DoctorDrugProfileDetails { get; set; }
}

public class DoctorDrugProfileDetails : BaseEntity
{
    public int Id { get; set; }
    public int DoctorDrugProfileId { get; set; }
    public DoctorDrugProfile DoctorDrugProfile { get; set; }
    /// <summary>
    /// This is long so it matches MasterService.Id.
    /// </summary>
    public long MasterServiceId { get; set; }
    public MasterService MasterService { get; set; }
}
