namespace Service.HisRepository.Interfaces
{
    public interface IInpAdmissionService
    {
        /// <summary>
        /// The inpatient indicators of a ward (of all wards when locationId is 0): its beds (all,
        /// occupied, free), current inpatients, today's admissions and discharges, and the bed
        /// occupancy percent.
        /// </summary>
        List<InpatientIndicator> LoadIndicatorValues(int locationId);
    }

    /// <summary>
    /// One indicator of the inpatient dashboard.
    /// </summary>
    public record InpatientIndicator(string Title, decimal Value);
}
