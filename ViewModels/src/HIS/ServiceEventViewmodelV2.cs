/*
 * Extends the service event view model with visit, doctor and franchise data and turns it into a
 * ServiceEvent entity. ToServiceEvent copies the amount, insurer, dental and key fields into a new
 * entity. It does not copy ServiceEventId or any of the extra fields added here except
 * FranchiseAmount.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json;
using System.Text.Json.Serialization;
using Entities.HIS;

namespace ViewModels.HIS;

public class ServiceEventViewmodelV2 : ServiceEventViewmodel
{
    public DateTime VisitDate { get; set; }
    public string PersonCode { get; set; }
    public int DoctorId { get; set; }
    public int ParentLocationId { get; set; } 
    public string RasaServiceCode { get; set; }

    public decimal FranchiseAmount { get; set; }
    
    /// <summary>
    /// These messages stay with the view model only, because ToServiceEvent does not carry them
    /// over.
    /// </summary>
    public List<ServiceEventWebServiceMessage> WebServiceMessage { get; set; }

    /// <summary>
    /// Each call returns a new ServiceEvent, so repeated calls give separate objects owned by the
    /// caller, and nullable amounts are assigned as they are.
    /// </summary>
    public ServiceEvent ToServiceEvent()
    {
        var m = new ServiceEvent
        {

            Amount = Amount,
            TotalAmount = TotalAmount,
            PatientAmount = PatientAmount,
            PayAmount = PayAmount,

            Qty = Qty,

            Insurer1Amount = Insurer1Amount,
            Insurer1ShareAmount = Insurer1ShareAmount,
            Insurer1TotalAmount = Insurer1TotalAmount,
            Insurer1Percent = Insurer1Percent,
            IsNotCoverdByInsurer1 = IsNotCoveredByInsurer1,
            Insurer2Amount = Insurer2Amount,
            Insurer2ShareAmount = Insurer2ShareAmount,
            Insurer2TotalAmount = Insurer2TotalAmount,
            Insurer2Percent = Insurer2Percent,
            IsNotCoverdByInsurer2 = IsNotCoveredByInsurer2,

            Insurer2LimitAmount = Insurer2LimitAmount,
            AdmissionId = AdmissionId,
            MasterServiceId = MasterServiceId,
            VisitFamilyType = VisitFamilyType,
            ToothNo = ToothNo,
            DentalDirection = DentalDirection,
            IsDental = IsDental,
            FranchiseAmount = FranchiseAmount

        };
        return m;
    }

}
