/*
 * Imports patients from a view in another SQL Server database into Patients, skipping national
 * codes that already exist here. GetPatientsFromExam reads every row of vw_p and filters out known
 * codes. It maps each remaining row to a Patient and saves the patients in batches of up to 1000,
 * with the remainder saved at the end. A row whose mapping throws is left out, and the import
 * continues.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using AutoMapper;
using Common.Utilities;
using Coravel.Scheduling.Schedule.Interfaces;
using Data;
using Entities.HIS;
using Entities.Person;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Service;
using ViewModels;
using System.Data;
using Entities.BaseEntities;
using RestSharp;
using Patient = Entities.HIS.Patient;
using Microsoft.AspNetCore.SignalR;

namespace WebAppHis.Areas.Admin.Controllers
{
    public partial class ConvertController : Controller
    {
        #region Patients
        public async Task<IActionResult> GetPatientsFromExam(string dbName, string dbUserName, string dbPassword, string ipAddress, int locationId)
        {
            var validNatinalcodeQuery = "Select * from vw_p";
            var x = 1;
            var connection = SqlDataHelper.CreateConnectionString(dbName, dbUserName, dbPassword, ipAddress);
            // The helper is called as an extension method on the connection string.
            var validNationalCode = await connection.CollectionFromSql(validNatinalcodeQuery, new Dictionary<string, object>() { { "1", "1" } });
            // No rows means 200 OK with nothing saved.
            if (validNationalCode == null || validNationalCode.Count() == 0)
                return Ok();
            var existPatient = await _context.Patients.Select(s => s.NationalCode).ToListAsync();
            var counter = 0;
            var patient = new List<Entities.HIS.Patient>();
            // Known national codes are read once before the loop, and the Where filter drops every
            // row whose code is among them.
            foreach (var item in validNationalCode.Distinct().Where(w => !existPatient.Contains(w.NationalCode)))
            {
                try
                {
                    counter++;
                    // The check comes before the Add, so the first flush writes 999 patients and
                    // each later one 1000.
                    if (counter == 1000)
                    {
                        _context.Patients.AddRange(patient);
                        await _context.SaveChangesAsync();
                        patient.Clear();
                        counter = 0;
                    }
                    var j = (item.PersianBirthDate as string).ConvertShamsiToMiladi();
                    // A missing FatherName becomes "-". MarriageStatus 1 is UnMarried and anything
                    // else is Married, and PersonJob is cast straight from the source number.
                    // HomeTel.Replace removes only the exact sequence -_', / as a whole, so
                    // 021-555 stays as it is. A null HomeTel throws, and the catch then drops the
                    // row.
                    var pt = new Patient
                    {
                        Address = item.Address,
                        FirstName = item.FirstName,
                        LastName = item.LastName,
                        FatherName = item.FatherName ?? "-",
                        Gender = item.Gender == 1 ? GenderType.Male : GenderType.Female,
                        PhoneNumber = item.PhoneNumber as string,
                        NationalCode = item.NationalCode,
                        IsActive = true,
                        BirthDate = (item.PersianBirthDate as string).ConvertShamsiToMiladi(),
                        EducationLevel = EducationLevel.Unknown,
                        MaritalStatus = item.MarriageStatus == 1 ? MaritalStatus.UnMarried : MaritalStatus.Married,
                        HomeTel = item.HomeTel.Replace("-_', /", ""),
                        PersonJob = (PersonJob)item.PersonJob,
                        SHNo = item.idno
                    };
                    patient.Add(pt);


                }
                catch (Exception e)
                {
                    // The exception is only stored in locals; the failing row is not added.
                    var errror = e.Message;
                    var error2 = e.ToString();
                    IDictionary error3 = e.Data;
                }
            }

            // Saves whatever remains after the last flush.
            _context.Patients.AddRange(patient);
            await _context.SaveChangesAsync();
            return Ok();
        }
        #endregion
    }
}
