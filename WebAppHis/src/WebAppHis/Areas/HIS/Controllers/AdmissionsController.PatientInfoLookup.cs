/*
 * Looks up one patient by national code and returns that patient's details as a JSON string, or
 * the JSON of an empty string when no patient matches. GetPatientInfoBy builds a PatientInfo in a
 * single query, taking the record number for the session's parent location, facts from the newest
 * admission, and insurer defaults. It then flags the patient as indebted. GetPatientInfoLocal
 * reuses that JSON and swaps in its own Message1 when a message is given.
 */
#nullable disable
using System.Text.Json;
using Common.Utilities;
using Data;
using Entities.HIS;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using ViewModels.HIS;
using AutoMapper;

namespace WebAppHis.Areas.HIS.Controllers;

public partial class AdmissionsController : BaseHisController
{
    public async Task<string> GetPatientInfoBy(string nationalcode, int locationId)
    {
        // Nothing below changes these two values, so every result carries IsValidInsurance false
        // and an empty Message1.
        var isValidInsurance = false;
        var message = "";

        // The parent location from the session chooses which PatientRecord supplies RecordNo and
        // RecordNoDisable; a patient with no record there gets "" in both.
        var plid = GetParentLocationIdFromSession();
        // Only the first patient with this national code is read. Each "Last…" field comes from
        // the admission with the latest VisitDate, and is "" or 0 when the patient has no
        // admissions. The insurance numbers come from the newest admission whose number is
        // non-empty. Missing insurer ids fall back to 1, and a missing family relation also falls
        // back to 1.
        var patientBase = await _context.Patients
            .Where(w => w.NationalCode == nationalcode)
            .Include(i => i.Admissions)
            .ThenInclude(i => i.ServiceEvents).Select(s => new PatientInfo
            {
                PatientId = s.Id,
                FullName = s.FirstName + " - " + s.LastName,
                FirstName = s.FirstName,
                LastName = s.LastName,
                RecordNo = s.PatientRecords.Any(w => w.LocationID == plid)
                    ? s.PatientRecords.FirstOrDefault(w => w.LocationID == plid).RecordNo
                    : ""
                ,
                RecordNoDisable = s.PatientRecords.Any(w => w.LocationID == plid)
                    ? s.PatientRecords.FirstOrDefault(w => w.LocationID == plid).RecordNo
                    : ""
                ,
                Address = s.Address,
                PersianBirthDate = s.BirthDate.ConvertMiladiToShamsi("yyyy/MM/dd"),
                FatherName = s.FatherName,
                Gender = (int)s.Gender,
                EducationLevel = (int)s.EducationLevel,
                PersonJob = (int)s.PersonJob,
                MaritalStatus = (int)s.MaritalStatus,
                PhoneNumber = s.PhoneNumber,
                HomeTel = s.HomeTel,
                IsIsargar = s.IsIsargar ?? false,
                IsDifficultDisease = s.IsDifficultDisease ?? false,
                FamilyRelationId = s.FamillyRelationId ?? 1,
                InsurerID1 = s.NationalCode == "0000000000" ? 1 : (s.LastInsurerId ?? 1),
                InsurerID2 = s.NationalCode == "0000000000" ? 1 : (s.LastInsurer2Id ?? 1),
                JanbazCode = s.JanbazCode ?? "",
                JanbazPercent = s.JanbazPercent ?? 0,
                LastJanbazOfficeId = s.LastJanbazOfficeId,
                LastAdmissionVisitDate = s.Admissions.Any() ? s.Admissions.OrderByDescending(o => o.VisitDate)
                    .FirstOrDefault().VisitDate.ConvertMiladiToShamsi("yyyy/MM/dd") : "",
                LastAdmissionId = s.Admissions.Any() ? s.Admissions.OrderByDescending(o => o.VisitDate).FirstOrDefault().Id : 0,
                LastPatientAccompanyName = s.Admissions.Any()
                    ? s.Admissions.OrderByDescending(o => o.VisitDate).First().PatientAccompanyName
                    : "",
                LastPatientAccompanyPhoneNumber = s.Admissions.Any()
                    ? s.Admissions.OrderByDescending(o => o.VisitDate).First().PatientAccompanyPhoneNumber
                    : "",
                LastInsuranceNo1 = s.Admissions.Any()
                    ? s.Admissions.Where(w => !string.IsNullOrEmpty(w.InsuranceNo)).OrderByDescending(o => o.VisitDate).First().InsuranceNo
                    : "",
                LastInsuranceNo2 =  s.Admissions.Any()
                    ? s.Admissions.Where(w => !string.IsNullOrEmpty(w.InsuranceNo2)).OrderByDescending(o => o.VisitDate).First().InsuranceNo2
                    : "",
                ProvinceId = s.ProvinceId,
                CityId = s.CityId,
                LastInsuranceSerialNo1 = s.LastInsuranceSerialNo1,
                Message1 = message,
                IsValidInsurance = isValidInsurance,
                Image = s.Image.ToBase64(),
                LocationId = locationId,
                WorkPlace = s.WorkPlace,
                Cult =  (int) (s.Cult ?? 0),
                PatientDescription = s.Description,
                TelNo1 = s.TelNo1,
                AlzheimerType = (int)(s.AlzheimerType ?? 0),
                DependenceToHelp = (int)(s.DependenceToHelp ?? 0),
                SHIssue = s.SHIssue
            }).FirstOrDefaultAsync();

        // The debt check runs only when a patient was found, because the projection above cannot
        // set IsIndebt. Any count above zero marks the patient as indebted.
        if(patientBase != null)
            patientBase.IsIndebt = await CheckIndebtedPatient(nationalcode, 0) > 0;

        // A missing patient yields the text "" in quotes, not JSON null, so callers detect absence
        // by comparing with JsonSerializer.Serialize("").
        return patientBase == null ? JsonSerializer.Serialize("") : JsonSerializer.Serialize(patientBase);
    }

    /// <summary>
    /// The patient's local record, as GetPatientInfoBy answers it, with msg as its first message
    /// (why the insurer's answer isn't there).
    /// </summary>
    private async Task<string> GetPatientInfoLocal(string nationalCode, int locationId, string msg = "")
    {
        var json = await GetPatientInfoBy(nationalCode, locationId);
        // The JSON is returned untouched when there is no message or no patient was found.
        // Otherwise it is deserialized and serialized again so that only Message1 changes.
        if (string.IsNullOrEmpty(msg) || json == JsonSerializer.Serialize(""))
            return json;
        var info = JsonSerializer.Deserialize<PatientInfo>(json);
        info.Message1 = msg;
        return JsonSerializer.Serialize(info);
    }
}
