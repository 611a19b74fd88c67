namespace Service.Contracts
{
    /// <summary>
    /// The SMS sender that the controllers are given; none of them sends a message yet.
    /// </summary>
    public interface ISmsSender
    {
    }
}
