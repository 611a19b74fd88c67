/*
 * Imports patients from another SQL Server database into the Patients set. It takes only people
 * whose national code passes the source database's own validation function and is not already
 * stored. One query fetches the distinct valid codes and a second fetches every row of the source
 * table. For each new code, the first source row with that code supplies the patient's fields.
 * Entities collect in a list and are written with SaveChangesAsync; a flush inside the loop
 * happens only when the counter reaches ten million.
 */
using Common.Utilities;
using Data;
using Entities.HIS;
using Entities.Person;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using System.Linq;
using System.Text.RegularExpressions;

namespace WebAppHis.Areas.Admin.Controllers;

public partial class ConvertController : Controller
{

    public async Task<IActionResult> GetPatientsDarmanDarmanzel(string dbName, string dbUserName, string dbPassword,string ipAddress,int locationid)
    {
        // The length test and dbo.ValidateNationalCode run on the source server, so that function
        // has to exist there. DISTINCT leaves one entry per code.
        var validNatinalcodeQuery =
        "SELECT  DISTINCT NationalCode   FROM pt r \n" +
        "WHERE LEN(r.NationalCode)= 10 AND dbo.[ValidateNationalCode](r.NationalCode) = 1";
        var SqlQuery =  " SELECT * \n" +
        "  FROM   pt \n" +
        " ";
        string connection = Data.SqlDataHelper.CreateConnectionString(dbName, dbUserName, dbPassword, ipAddress);
        var validNationalCode =await Data.SqlDataHelper.CollectionFromSql(connection, validNatinalcodeQuery, new Dictionary<string, object>
        {
             { "1", "1" }
        });

        // No valid code, or further down no source rows, means 200 OK with nothing saved.
        if (validNationalCode == null || validNationalCode.Count() == 0)
        {
            return Ok();
        }

        var getPatientList =await Data.SqlDataHelper.CollectionFromSql(connection, SqlQuery, new Dictionary<string, object>
        {
             { "1", "1" }
        });
        if (getPatientList == null || getPatientList.Count() == 0)
        {
            return Ok();
        }
        // Only national codes are loaded. A code already in Patients is skipped, which keeps a
        // rerun from adding the same person twice.
        var existPatient = await _context.Patients.Select(s => s.NationalCode).ToListAsync();

        var newPatient = validNationalCode.Where(w => !existPatient.Contains(w.NationalCode));
        int counter = 0; 
        List<Patient> patient = new List<Patient>();
        foreach (var item in newPatient)
        {

            try
            {
               

                counter++;
                // Because the flush waits for 10,000,000, any source smaller than that is written
                // in one batch after the loop.
                if (counter == 10000000) 
                {
                    _context.Patients.AddRange(patient);
                    await _context.SaveChangesAsync();
                    patient.Clear();
                    counter = 0;
                }
                string nationalNo = item.NationalCode;
                // Each code is found by scanning the whole source list. When several rows share a
                // code, the first one wins. If none matches, data is null and every
                // null-conditional read below yields null.
                var data = getPatientList.FirstOrDefault(w => w.NationalCode == nationalNo);
                
                string PBirthdate = data?.BirthDate;
                // Only the first run of digits is kept: "0912-345" gives "0912", and a value with
                // no digits gives an empty string before CleanString.
                string phone = Regex.Match(data?.PhoneNumber ?? string.Empty, @"\d+").Value;

                phone=Common.Utilities.StringExtensions.CleanString(phone);
                // When ConvertShamsiToMiladi returns null, the birth date becomes today.
                // VisitFamilyType 1 is Odd and anything else is Even. RecordNo fills both
                // BonyadRecordNo and JanbazCode, and education and marital status get fixed
                // values.
                Patient pt = new()
                {
                    Address=data?.Address,
                    FirstName=data?.FirstName,
                    LastName=data?.LastName,
                    FatherName=data?.FatherName,
                    Gender = data?.Gender == 1 ? GenderType.Male : GenderType.Female,
                    PhoneNumber=phone,
                    NationalCode = nationalNo,
                    IsActive = true,
                    BirthDate = Common.Utilities.DateTimeExtensions.ConvertShamsiToMiladi(PBirthdate) ?? DateTime.Today,
                    EducationLevel = EducationLevel.Diploma,
                    MaritalStatus = MaritalStatus.UnMarried,
                    HomeTel =data?.HomeTel,
                    TelNo1=data?.TelNo1,
                    BonyadRecordNo = data?.RecordNo,
                    JanbazCode = data?.RecordNo,
                    VisitFamilyType = data?.VisitFamilyType == 1 ? VisitFamilyType.Odd : VisitFamilyType.Even,
                    JanbazPercent =data?.JanbazPercent,
                    FamillyRelationId=data?.RelationId,
                    Description=data?.Description

                };
                patient.Add(pt);

                



            }
            catch (Exception ex)
            {

                // A failing row is only recorded in these locals; it is left out and the loop goes
                // on.
                string errror = ex.Message;
                var e2 = ex.ToString();
                var e3=ex.Data;
            }
          

        }
        // Writes everything gathered since the last flush, which for most sources is the whole
        // import.
        _context.Patients.AddRange(patient);
        await _context.SaveChangesAsync();
        return Ok();
    }
}
