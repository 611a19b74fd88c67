using Common.Utilities;
using Data;
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Service.HisRepository.Interfaces;
using ViewModels.HIS;

namespace Service.HisRepository
{
    public class PatientsRepository(PortalDbContext context) : IPatientsRepository
    {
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
            if (createRecordNo && viewmodel.LocationID > 0)
            {
                var recordLocationId = await RecordLocationId(viewmodel.LocationID.Value, parentLocationId);
                var recordNo = viewmodel.RecordNo.HasValue() && viewmodel.RecordNo != "00-00-00"
                    ? viewmodel.RecordNo
                    : await GenerateNewPatientRecord(viewmodel.LocationID.Value, parentLocationId);
                patient.PatientRecords = new List<PatientRecords>
                {
                    new() { LocationID = recordLocationId, RecordNo = recordNo, NationalCode = viewmodel.NationalCode, IsActive = true }
                };
            }
            return patient;
        }

        public async Task<string> GenerateNewPatientRecord(int locationId, int parentLocationId)
        {
            var recordLocationId = await RecordLocationId(locationId, parentLocationId);
            var numbers = await context.PatientRecords.AsNoTracking()
                .Where(w => w.LocationID == recordLocationId)
                .Select(s => s.RecordNo).ToListAsync();
            var last = numbers.Select(s => long.TryParse(s, out var number) ? number : 0).DefaultIfEmpty(0).Max();
            return (last + 1).ToString();
        }

        public bool PatientRecordExists(string recordNo, int locationId)
        {
            return context.PatientRecords.Any(w => w.RecordNo == recordNo && w.LocationID == locationId);
        }

        /// <summary>
        /// A location's records are its centre's, unless it keeps separate documents.
        /// </summary>
        private async Task<int> RecordLocationId(int locationId, int parentLocationId)
        {
            var location = await context.Locations.AsNoTracking().FirstOrDefaultAsync(f => f.Id == locationId);
            if (location == null)
                return parentLocationId;
            return location.IsSepratedDocuments == true ? location.Id : location.ParentLocationID ?? location.Id;
        }
    }
}
