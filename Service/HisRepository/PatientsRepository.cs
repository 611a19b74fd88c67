/*
 * Builds Patient entities from several admission and reception view models and, on request, gives
 * each one PatientRecords entry. The entry's number is the one entered, or else the next free
 * number for the location that keeps the files. RecordLocationId resolves that location both when
 * a record is attached and when a number is generated. Only CreateInPatientEntity adds the patient
 * to the context, and no method here calls SaveChanges.
 */
using Common.Utilities;
using Data;
using Entities.HIS;
using Entities.Person;
using Microsoft.EntityFrameworkCore;
using Service.HisRepository.Interfaces;
using ViewModels.HIS;

namespace Service.HisRepository
{
    public class PatientsRepository(PortalDbContext context) : IPatientsRepository
    {
        /// <summary>
        /// Full mapping from PatientViewModel; a record is attached only when createRecordNo is set
        /// and LocationID has a value above zero.
        /// </summary>
        public async Task<Patient> CreatePatientEntity(PatientViewModel viewmodel, int parentLocationId, bool createRecordNo)
        {
            var patient = new Patient
            {
                FirstName = viewmodel.FirstName,
                LastName = viewmodel.LastName,
                NationalCode = viewmodel.NationalCode,
                FatherName = viewmodel.FatherName,
                BirthDate = viewmodel.PersianBirthDate.ConvertShamsiToMiladi() ?? DateTime.Today,
                BirthPlace = viewmodel.BirthPlace,
                WorkPlace = viewmodel.WorkPlace,
                Address = viewmodel.Address,
                HomeTel = viewmodel.HomeTel,
                PhoneNumber = viewmodel.PhoneNumber,
                TelNo1 = viewmodel.TelNo1,
                Description = viewmodel.Description,
                EducationLevel = viewmodel.EducationLevel,
                MaritalStatus = viewmodel.MaritalStatus,
                Gender = viewmodel.Gender,
                PersonJob = viewmodel.PersonJob,
                JanbazCode = viewmodel.JanbazCode,
                JanbazPercent = viewmodel.JanbazPercent,
                SHNo = viewmodel.SHNo,
                SHSeries = viewmodel.SHSeries,
                SHIssue = viewmodel.SHIssue,
                IsIsargar = viewmodel.IsIsargar ? true : null,
                AmputationLevelId = viewmodel.AmputationLevelId != 1 ? viewmodel.AmputationLevelId : null,
                IsDifficultDisease = viewmodel.IsDifficultDisease ? true : null,
                ProvinceId = viewmodel.ProvinceId,
                CityId = viewmodel.CityId,
                CityDistrictId = viewmodel.CityDistrictId,
                BonyadRecordNo = viewmodel.BonyadRecordNo,
                VisitFamilyType = viewmodel.JanbazFamilyVisitType,
                FamillyRelationId = viewmodel.FamilyRelationId > 0 ? viewmodel.FamilyRelationId : null,
                IsDead = viewmodel.IsDead ? true : null,
                DeathTime = viewmodel.PersianDeathTime.ConvertShamsiToMiladi(),
                PersonCode = viewmodel.PersonCode,
                IsActive = true
            };
            // LocationID is nullable, and a null does not compare as above zero, so .Value is only
            // read when it holds a number.
            if (createRecordNo && viewmodel.LocationID > 0)
                await AddRecord(patient, viewmodel.LocationID.Value, parentLocationId, viewmodel.RecordNo);
            return patient;
        }

        /// <summary>
        /// Starts from the six-field builder and copies the admission fields on top; here
        /// LocationId is a plain int, so only the positive check guards AddRecord.
        /// </summary>
        public async Task<Patient> CreatePatientEntity(AdmissionWithPatientViewModel viewmodel, int parentLocationId, bool createRecordNo)
        {
            var patient = CreatePatientEntity(viewmodel.NationalCode, viewmodel.FirstName, viewmodel.LastName, viewmodel.PhoneNumber,
                viewmodel.Gender, viewmodel.PersianBirthDate);
            patient.FatherName = viewmodel.FatherName;
            patient.TelNo1 = viewmodel.TelNo1;
            patient.HomeTel = viewmodel.HomeTel;
            patient.ProvinceId = viewmodel.ProvinceId;
            patient.CityId = viewmodel.CityId;
            patient.JanbazCode = viewmodel.JanbazCode;
            patient.JanbazPercent = viewmodel.JanbazPercent;
            patient.Address = viewmodel.Address;
            patient.WorkPlace = viewmodel.WorkPlace;
            patient.SHIssue = viewmodel.SHIssue;
            patient.EducationLevel = viewmodel.EducationLevel;
            patient.PersonJob = viewmodel.PersonJob;
            patient.MaritalStatus = viewmodel.MaritalStatus;
            patient.IsIsargar = viewmodel.IsIsargar ? true : null;
            patient.IsForeigners = viewmodel.IsForeigners ? true : null;
            patient.VisitFamilyType = viewmodel.JanbazFamilyVisitType;
            patient.FamillyRelationId = viewmodel.FamilyRelationId > 0 ? viewmodel.FamilyRelationId : null;
            patient.PersonCode = viewmodel.PersonCode;
            patient.AlzheimerType = viewmodel.AlzheimerType;
            patient.Religion = viewmodel.Religion;
            patient.Cult = viewmodel.Cult;
            patient.DependenceToHelp = viewmodel.DependenceToHelp;
            if (createRecordNo && viewmodel.LocationId > 0)
                await AddRecord(patient, viewmodel.LocationId, parentLocationId, viewmodel.RecordNo);
            return patient;
        }

        /// <summary>
        /// Uses the same base as the admission builder, but files the record under the ward's
        /// location with no positive check. When addPatientToDatabase is true, the record is
        /// created and the patient is added to the context for the caller's SaveChanges. A WardId
        /// that matches no location falls back to parentLocationId.
        /// </summary>
        public async Task<Patient> CreateInPatientEntity(AdmissionInpatientViewmodel viewmodel, int parentLocationId, bool addPatientToDatabase)
        {
            var patient = CreatePatientEntity(viewmodel.NationalCode, viewmodel.FirstName, viewmodel.LastName, viewmodel.PhoneNumber,
                viewmodel.Gender, viewmodel.PersianBirthDate);
            patient.FatherName = viewmodel.FatherName;
            patient.TelNo1 = viewmodel.TelNo1;
            patient.Address = viewmodel.Address;
            patient.WorkPlace = viewmodel.WorkPlace;
            patient.BirthPlace = viewmodel.BirthPlace;
            patient.SHIssue = viewmodel.SHIssue;
            patient.EducationLevel = viewmodel.EducationLevel;
            patient.PersonJob = viewmodel.PersonJob;
            patient.MaritalStatus = viewmodel.MaritalStatus;
            patient.IsIsargar = viewmodel.IsIsargar ? true : null;
            patient.FamillyRelationId = viewmodel.FamilyRelationId > 0 ? viewmodel.FamilyRelationId : null;
            patient.PersonCode = viewmodel.PersonCode;
            patient.AlzheimerType = viewmodel.AlzheimerType;
            patient.Religion = viewmodel.Religion;
            patient.Cult = viewmodel.Cult;
            patient.DependenceToHelp = viewmodel.DependenceToHelp;
            if (addPatientToDatabase)
            {
                // The record is attached before AddAsync, so the patient and its PatientRecords
                // are added to the context together as one graph.
                await AddRecord(patient, viewmodel.WardId, parentLocationId, viewmodel.RecordNo);
                await context.Patients.AddAsync(patient);
            }
            return patient;
        }

        /// <summary>
        /// Minimal builder that the other overloads extend; IsActive is always true.
        /// </summary>
        public Patient CreatePatientEntity(string nationalCode, string firstName, string lastName, string phoneNumber, GenderType gender, string persianBirthDate)
        {
            return new Patient
            {
                NationalCode = nationalCode,
                FirstName = firstName,
                LastName = lastName,
                PhoneNumber = phoneNumber,
                Gender = gender,
                BirthDate = persianBirthDate.ConvertShamsiToMiladi() ?? DateTime.Today,
                IsActive = true
            };
        }

        public Patient CreatePatientEntity(ViewModels.TurnRating.TurnRatingReceptionViewmodel viewmodel)
        {
            // Passes null as the Persian birth date, so BirthDate depends on how
            // ConvertShamsiToMiladi treats null.
            return CreatePatientEntity(viewmodel.NationalCode, viewmodel.FirstName, viewmodel.LastName, viewmodel.PhoneNumber,
                viewmodel.Gender, null);
        }

        /// <summary>
        /// The patient's record in the files of the location: the given number, else the next one.
        /// </summary>
        private async Task AddRecord(Patient patient, int locationId, int parentLocationId, string recordNo)
        {
            // The record is stored under the resolved location, which can differ from locationId.
            var recordLocationId = await RecordLocationId(locationId, parentLocationId);
            // A missing number, or "00-00-00", counts as no number, and a new one is generated for
            // the same resolved location.
            if (!recordNo.HasValue() || recordNo == "00-00-00")
                recordNo = await GenerateNewPatientRecord(locationId, parentLocationId);
            // Replaces any existing record collection with just this one entry.
            patient.PatientRecords = new List<PatientRecords>
            {
                new() { LocationID = recordLocationId, RecordNo = recordNo, NationalCode = patient.NationalCode, IsActive = true }
            };
        }

        public async Task<string> GenerateNewPatientRecord(int locationId, int parentLocationId)
        {
            var recordLocationId = await RecordLocationId(locationId, parentLocationId);
            // Every record number of the location is loaded and parsed in memory, because the
            // numbers are stored as strings.
            var numbers = await context.PatientRecords.AsNoTracking()
                .Where(w => w.LocationID == recordLocationId)
                .Select(s => s.RecordNo).ToListAsync();
            // Non-numeric values count as 0, and DefaultIfEmpty gives 0 when the location has no
            // records; for example, "15", "9" and "A-3" give 15 and the method returns "16", and
            // no records gives "1".
            var last = numbers.Select(s => long.TryParse(s, out var number) ? number : 0).DefaultIfEmpty(0).Max();
            return (last + 1).ToString();
        }

        public bool PatientRecordExists(string recordNo, int locationId)
        {
            // Compares locationId as given, without RecordLocationId, so the caller must pass the
            // location that actually holds the records.
            return context.PatientRecords.Any(w => w.RecordNo == recordNo && w.LocationID == locationId);
        }

        /// <summary>
        /// A location's records are its centre's, unless it keeps separate documents.
        /// </summary>
        private async Task<int> RecordLocationId(int locationId, int parentLocationId)
        {
            var location = await context.Locations.AsNoTracking().FirstOrDefaultAsync(f => f.Id == locationId);
            // A location that does not exist falls back to parentLocationId.
            if (location == null)
                return parentLocationId;
            // For example, location 7 with ParentLocationID 2 gives 2, or gives 7 when
            // IsSepratedDocuments is true; a location with no parent keeps its own id.
            return location.IsSepratedDocuments == true ? location.Id : location.ParentLocationID ?? location.Id;
        }
    }
}
