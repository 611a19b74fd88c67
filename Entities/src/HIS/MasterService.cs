/*
 * Service definition that much of the model points at. Service events, insurance contracts,
 * results, routine and automatic details, drug documents and requests, doctor drug profiles and
 * prescriptions all collect under it. Each service sits in one group category and one subcategory
 * and carries many optional external codes and drug fields. It implements IPupDataEntity<long?>
 * with a matching long? BaseTableTraceId.
 */
using Entities.BaseEntities;
using Entities.Drugstores;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Entities.HIS;

/// <summary>
/// تعریف خدمت
/// </summary>
[Description("تعریف خدمت")]
public class MasterService : BaseEntity, IPupDataEntity<long?>
{
    /// <summary>
    /// This Id is long, so the MasterServiceId keys in DoctorDrugProfileDetails,
    /// LocationServiceList, MasterServiceResult and MasterServiceAdditional are long too.
    /// </summary>
    [Key]
    public long Id { get; set; }

    public string? NationalCode { get; set; }

    public string? UserCode { get; set; }
    public string? ServiceName { get; set; }
    public string? DisplayServiceName { get; set; }
    public bool IsGlobal { get; set; }
    /// <summary>
    /// Both category ids are non-nullable, so every service carries a group category id and a
    /// subcategory id.
    /// </summary>
    public int GroupCategoryId { get; set; }
    public MasterServiceGroupCategory GroupCategory { get; set; }
    public int SubCategoryId { get; set; }
    public MasterServiceSubCategory SubCategory { get; set; }
    public ICollection<ServiceEvent> ServiceEvents { get; set; }
    public ICollection<MasterServiceInsuranceContract> Contracts { get; set; }
    public string? RasaServiceCode { get; set; }
    /// <summary>
    /// Null is distinct from false here. In C#, a null IsDrug compared with == false gives false,
    /// so such rows don't match that filter.
    /// </summary>
    public bool? IsDrug { get; set; }
    public bool? IsOpRole { get; set; }
    /// <summary>
    /// These are two AutomaticServiceDetail collections, each its own relationship, so they are not
    /// interchangeable.
    /// </summary>
    public ICollection<AutomaticServiceDetail> AutomaticServiceDetail { get; set; }
    public ICollection<AutomaticServiceDetail> AutomaticServiceDetailRelated { get; set; }
    public ICollection<MasterServiceResult> MasterServiceResult { get; set; }
    public ICollection<ServiceEventResult> ServiceEventResult { get; set; }
    public ICollection<RoutineServiceDetail> RoutineServiceDetail { get; set; }

    public string? BmiServiceCode { get; set; }
    public string? LoincCode { get; set; }
    public string? BehdashtCode { get; set; }
    public string? GenericCode { get; set; }
    public string? TitakCode { get; set; }
    public string? IranCode { get; set; }
    public string? PersianName { get; set; }
    public string? IntegratedCode { get; set; }
    public string? LatinName { get; set; }
    public string? AbstractName { get; set; }
    public DrugForm? DrugForm { get; set; }


    public ICollection<DrugDocDetails> DrugDocDetails { get; set; }
    public ICollection<DrugsRequestDetails> DrugsRequestDetails { get; set; }
    public ICollection<DoctorDrugProfileDetails> DoctorDrugProfileDetails { get; set; }

    public ICollection<PrescriptionDetail> PrescriptionDetails { get; set; }

    public DateTime? PupDateTime { get; set; }
    public DateTime? PushedDateTime { get; set; }
    public long? BaseTableTraceId { get; set; }
    public string? ClientName { get; set; }
}

/// <summary>
/// MasterService declares no collection of these rows, so they are found through MasterServiceId.
/// </summary>
public class MasterServiceAdditional
{
    public long Id { get; set; }
    public long MasterServiceId { get; set; }
    public MasterService MasterService { get; set; }
}
