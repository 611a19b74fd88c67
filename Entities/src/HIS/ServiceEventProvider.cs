/*
 * Links a service event to who performed it. Each ServiceEventProvider row names the event, the
 * ServicesEventRole played, a required provider user keyed by a string and an optional doctor.
 */
using Entities.BaseEntities;
using Entities.IdentityEntities;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Entities.HIS;

[Description("انجام دهنده خدمت")]
public class ServiceEventProvider : BaseEntity
{
    public long Id { get; set; }
    public long ServiceEventId { get; set; }
    public ServiceEvent ServiceEvent { get; set; } = null!;
    public int ServiceEvnetRoleId { get; set; }
    public ServicesEventRole ServicesEventRoles { get; set; } = null!;
    public int? DoctorId { get; set; }
    public Doctors Doctors { get; set; } = null!;

    public string ProviderId { get; set; } = null!;
    public User Providers { get; set; } = null!;
}

/// <summary>
/// ServicesEventRole is a named role of up to 100 characters, reachable both from provider rows and
/// from users.
/// </summary>
[Description("نقش انجام دهنده خدمت")]
public class ServicesEventRole : BaseEntity
{
    public int Id { get; set; }
    [MaxLength(100)]
    public string ServiceEventRoleName { get; set; } = null!;
    public ICollection<ServiceEventProvider> ServiceEventProviders { get; set; } = null!;
    public ICollection<User> UsersEventRoles { get; set; } = null!;
}
