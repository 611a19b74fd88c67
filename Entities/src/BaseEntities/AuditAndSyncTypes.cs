/*
 * Audit and sync contracts: an audit action enum and generic interfaces whose key type the
 * implementer picks.
 */
using Common;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using System.Security.Claims;

namespace Entities.BaseEntities;
public enum AuditType
{
    None = 0,
    Create = 1,
    Update = 2,
    Delete = 3
}
public interface IPupDataEntity<T>
{
    DateTime? PupDateTime { set; get; }
    DateTime? PushedDateTime { set; get; }
    T BaseTableTraceId { set; get; }

    /// <summary>
    /// Attributes on interface members are not copied to the implementing property, so a class must
    /// repeat MaxLength there for it to take effect.
    /// </summary>
    [MaxLength(100)] string ClientName { set; get; }
}

public interface IPushTempDataEntity<T>
{
    DateTime? PushDateTime { set; get; }
    [MaxLength(40)] string IpAddress { set; get; }
    T TraceId { set; get; }
    [MaxLength(100)] string ServerName { set; get; }
}

public interface ISyncEntity<T>
{
    T SyncId { get; set; }
}
