namespace Entities.SyncData;

/// <summary>
/// A user as the central server holds it, for the clinic-to-centre push.
/// </summary>
public class BaseUser
{
    public string Id { get; set; }
}
