/*
 * Result definition of a MasterService, with a Title, a ServiceResultType and an optional Unit.
 * ServiceEventResult rows collect under it.
 */
using Entities.BaseEntities;
using System.ComponentModel;

namespace Entities.HIS;

[Description("نتایج خدمات")]
public class MasterServiceResult : BaseEntity
{
    public long Id { get; set; }
    public string Title { get; set; }
    public ServiceResultType ServiceResultType { get; set; }
    public string? Unit { get; set; }
    public long MasterServiceId { get; set; }
    public MasterService MasterService { get; set; }
    public ICollection<ServiceEventResult> ServiceEventResult { get; set; }
}
