/*
 * Result of registering a service cost: a code, a message and an integer success flag, plus the
 * claim numbers, service event, admission and view model that the result refers to.
 */
using System.Text.Json.Serialization;
using Entities.HIS;

namespace ViewModels.HIS;

public class RegisterCostService
{
    /// <summary>
    /// The only constructor takes the three status values, so every instance starts with them set,
    /// while the other properties stay null until assigned.
    /// </summary>
    public RegisterCostService(string code, string message, int isSuccess)
    {
        Code = code;
        Message = message;
        IsSuccess = isSuccess;
    }
    [JsonPropertyName("Code")]
    public string Code { get; set; }

    [JsonPropertyName("Message")]
    public string Message { get; set; }

    [JsonPropertyName("IsSuccess")]
    public int IsSuccess { get; set; }
    public string Insurer1ClaimNumber { get; set; }
    public string Insurer2ClaimNumber { get; set; }
    public ServiceEvent ServiceEvent { get; set; }
    public Entities.HIS.Admission Admission { get; set; }
    
    public ServiceEventViewmodelV2 vm { get; set; }
}
