/*
 * Builds the nurse-station query over admissions. One extension eagerly loads the inserting user
 * and the provider. The other projects each admission into its row view model. Both return
 * IQueryable, so callers can add filters and paging before the database is queried.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using ViewModels.HIS;

namespace Data
{
    /// <summary>
    /// The queries of the nurse station: an inpatient admission with the users who admitted and
    /// provide for it, as the station's row.
    /// </summary>
    public static class AdmissionInpatientQueries
    {
        /// <summary>
        /// Include matters only when whole Admission entities are loaded. A later Select to the
        /// view model loads just what the projection names.
        /// </summary>
        public static IQueryable<Admission> AddApplicationUserData(this IQueryable<Admission> admissions) =>
            admissions.Include(i => i.InserterUser).Include(i => i.Provider);

        /// <summary>
        /// The projection is translated to SQL, so reads like s.Patients.FirstName become joins
        /// rather than in-memory navigation. Several fields repeat one value: Id and AdmissionID
        /// hold the admission id, LocationId and WardId the location, and DateIn, AdmissionTime and
        /// ShiftDateTime the admission time. A missing insurer gives 0. RecordNo takes the first
        /// record number with no ordering, so with several records the database picks which one.
        /// </summary>
        public static IQueryable<AdmissionInpatientViewmodel> SelectAdmissionInpatientViewmodel(this IQueryable<Admission> admissions) =>
            admissions.Select(s => new AdmissionInpatientViewmodel
            {
                Id = s.Id,
                AdmissionID = s.Id,
                PatientId = s.PatientID,
                NationalCode = s.Patients.NationalCode,
                PatientName = s.Patients.FirstName,
                PatientFamily = s.Patients.LastName,
                FullName = s.Patients.LastName + " " + s.Patients.FirstName,
                UnknownPatientName = s.UnknownPatientName,
                RecordNo = s.Patients.PatientRecords.Select(r => r.RecordNo).FirstOrDefault(),
                LocationId = s.LocationID,
                WardId = s.LocationID,
                DoctorId = s.DoctorID,
                DoctorName = s.Doctors.FirstName + " " + s.Doctors.LastName,
                InsurerId = s.InsurerID ?? 0,
                InsurerName = s.Insurers.InsurerName,
                InsurerId2 = s.InsurerID2 ?? 0,
                InsurerName2 = s.Insurers2.InsurerName,
                InsuranceNo = s.InsuranceNo,
                ReasonId = s.AdmissionReasonID,
                ReasonName = s.AdmissionReason.ReasonName,
                AdmissionType = s.AdmissionType,
                DischargeType = s.DischargeType,
                AccountStatusType = (int)s.AccountStatusType,
                IsActive = s.IsActive,
                DateIn = s.DateIn,
                AdmissionTime = s.DateIn,
                ShiftDateTime = s.DateIn,
                IssueTrackingCode = s.Insurer1ClaimNumber,
                RasaServiceId = s.Insurer2ClaimNumber,
                AdmissionUserId = s.InsertedBy,
                AdmissionUserName = s.InserterUser.LastName + " " + s.InserterUser.FirstName
            });
    }
}
