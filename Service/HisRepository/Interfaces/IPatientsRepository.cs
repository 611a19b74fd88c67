using Entities.HIS;
using Entities.Person;
using ViewModels.HIS;

namespace Service.HisRepository.Interfaces
{
    public interface IPatientsRepository
    {
        /// <summary>
        /// A new, unsaved patient from the form; with createRecordNo and a location, the patient's
        /// record in that location's files (the form's number, else the next one).
        /// </summary>
        Task<Patient> CreatePatientEntity(PatientViewModel viewmodel, int parentLocationId, bool createRecordNo);

        /// <summary>
        /// As the other overload, from the patient fields of an admission form.
        /// </summary>
        Task<Patient> CreatePatientEntity(AdmissionWithPatientViewModel viewmodel, int parentLocationId, bool createRecordNo);

        /// <summary>
        /// A new patient of an inpatient admission form; with addPatientToDatabase it is added to
        /// the context with its record in the files of the ward, saved with the admission.
        /// </summary>
        Task<Patient> CreateInPatientEntity(AdmissionInpatientViewmodel viewmodel, int parentLocationId, bool addPatientToDatabase);

        /// <summary>
        /// A new, unsaved patient from the few fields of a short reception form.
        /// </summary>
        Patient CreatePatientEntity(string nationalCode, string firstName, string lastName, string phoneNumber, GenderType gender, string persianBirthDate);

        /// <summary>
        /// A new, unsaved patient from the patient fields of a turn-rating booking form.
        /// </summary>
        Patient CreatePatientEntity(ViewModels.TurnRating.TurnRatingReceptionViewmodel viewmodel);

        /// <summary>
        /// The next record number in the files of a location: those of its centre, or its own when
        /// the location keeps separate documents. The numbers are counted from 1.
        /// </summary>
        Task<string> GenerateNewPatientRecord(int locationId, int parentLocationId);

        /// <summary>
        /// Whether a record of this number is in the files of this location.
        /// </summary>
        bool PatientRecordExists(string recordNo, int locationId);
    }
}
