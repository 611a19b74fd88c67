/*
 * Medicine rows with an optional name and codes, each placed in one MedicineCategory through a
 * required int id. The category collects its medicines in return.
 */
using Entities.BaseEntities;

namespace Entities.HIS;

public class Medicine : BaseEntity
{
    public long Id { get; set; }
    public string? Name { get; set; }
    public string? GenericCode { get; set; }
    public string? InternalCode { get; set; }
    public int MedicineCategoryId { get; set; }
    public MedicineCategory MedicineCategory { get; set; }

}

public class MedicineCategory : BaseEntity
{
    public int Id { get; set; }
    public string? Name { get; set; }
    public ICollection<Medicine> Medicines { get; set; }
}
