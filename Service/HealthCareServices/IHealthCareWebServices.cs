namespace Service.HealthCareServices
{
    /// <summary>
    /// The health-care web services that the HIS controllers are given; none of them calls one yet.
    /// </summary>
    public interface IHealthCareWebServices
    {
    }
}
