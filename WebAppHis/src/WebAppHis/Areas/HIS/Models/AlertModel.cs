namespace WebAppHis.Areas.HIS.Models;

/// <summary>
/// The message a redirect carries to the page it goes back to (its "message" parameter).
/// </summary>
public class AlertModel<T>(T message)
{
    public T message { get; } = message;
}
