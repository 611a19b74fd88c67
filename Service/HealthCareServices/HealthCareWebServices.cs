namespace Service.HealthCareServices
{
    public class HealthCareWebServices : IHealthCareWebServices
    {
    }
}
