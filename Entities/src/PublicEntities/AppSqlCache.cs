/*
 * Cache entry holding a byte value under a string id, with an expiry time plus optional sliding
 * and absolute limits.
 */
namespace Entities.PublicEntities;

public class AppSqlCache
{
    public string Id { get; set; }
    public byte[] Value { get; set; }

    public DateTimeOffset ExpiresAtTime { get; set; }
    public long? SlidingExpirationInSeconds { get; set; }
    public DateTimeOffset? AbsoluteExpiration { get; set; }
}
