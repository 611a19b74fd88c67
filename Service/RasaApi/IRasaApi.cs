namespace Service.RasaApi
{
    /// <summary>
    /// The client of the Rasa insurer API's token service.
    /// </summary>
    public interface IRasaApi
    {
        /// <summary>
        /// A token for this client's login; a refused login gives no token and the service's
        /// error. Null when the service can't be reached.
        /// </summary>
        Task<RasaToken> CreateToken(string userName, string password, CancellationToken cancellationToken);
    }
}
