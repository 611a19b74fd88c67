/*
 * Imports patients from an external SQL Server database into local Patients, keyed by national
 * code. GetPatients runs two raw queries over one connection: one lists distinct national codes
 * and one returns full patient rows. For each code not already stored locally, it builds a Patient
 * from the matching row and adds it to a pending list that is saved every 1000 codes. Unlike
 * GetPatientsMy, it does not skip a code that has no detail row.
 */
using Common;
using Common.Utilities;
using Data;
using Entities.HIS;
using Entities.Person;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Service;
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Resources;
using System.Security.Claims;
using System.Threading.Tasks;
using WebAppHis.Controllers;

namespace WebAppHis.Areas.Admin.Controllers
{
    public partial class ConvertController : Controller
    {
        #region بیمار بنیاد خارج شهرستان

        public async Task<IActionResult> GetPatients(string dbName, string dbUserName, string dbPassword, string ipAddress, int locationid,
            string bonyad = "", string azad = "", string garanti = "", string mosalah = "")
        {

            // The default code list holds distinct reception national numbers of exactly 10
            // characters that the database function ValidateNationalCode accepts.
            string validNatinalcodeQuery = "SELECT  DISTINCT NationalNo   FROM HPPAtientManagement.Reception r \n" +
            "WHERE LEN(r.NationalNo)= 10 AND dbo.[ValidateNationalCode](r.NationalNo) = 1";
            // The default detail query maps Sex 0 to Gender 2 and anything else to 1, and turns
            // InsuranceCode values into local insurer ids, falling back to 1.
            string SqlQuery = @" SELECT DISTINCT isnull([DocumentCode],'') AS RecordNo ,[FirstName] ,[LastName] ,isnull([FatherName],'') FatherName 
 , case [Sex] WHEN 0 THEN 2 ELSE 1 END AS Gender 
 ,isnull([Address],'') Address ,left(isnull([TelephoneNumber],''),11) AS HomeTel ,left(replace(isnull([MobileNumber],''),'-','') ,11) AS PhoneNumber  
 ,[NationalNo] AS NationalCode ,isnull([BirthDate],' ') BirthDate ,  
 cast (CASE[InsuranceCode] 
 WHEN '001' THEN 10--بنیاد 
 WHEN '002' THEN 1-- آزاد  
 WHEN '003' THEN 12-- گارانتی  
 WHEN '004' THEN 4  --مسلح  
 ELSE 1 END AS int ) InsurerID   
 ,isnull(JanbazCode,0) JanbazCode 
 ,cast(isnull(JanbazPercent,0) as int )JanbazPercent
 ,cast(isnull(JanbazLocationId,0)as int ) JanbazLocationId 
 ,cast(JanbazCityId as int ) JanbazCityId 
 FROM  HPPAtientManagement.Reception 
 WHERE LEN(NationalNo)= 10 AND dbo.[ValidateNationalCode](NationalNo) = 1  ";


            var x = 1;
            // x is 1, so this branch always runs and replaces both queries with queries over
            // BaseJanbazInformation.
            if (x == 1)
            {
                // NationalNo is left-padded with zeros to 10 characters: 12345 becomes 0000012345,
                // null becomes ten zeros, and a longer value keeps its last 10. This list has no
                // validity filter.
                validNatinalcodeQuery = @" SELECT DISTINCT x.NationalNo FROM ( SELECT [Code]
       ,[FirstName]
       ,[LastName]
       ,(SELECT RIGHT('0000000000'+ISNULL([NationalNo],''),10)) NationalNo
  

      ,isnull([Percent],0)JanbazPercent
      , [IdentifyNo] SHNo
      ,[FatherName]
      ,[BirthDate]
      ,[IdentifyNoSeri] SHSeries
      ,[IdentifyNoSerial]  SHSerial
      ,[Sex] Gender 
      ,[Address] 
      ,[Tell1]  
      ,(SELECT RIGHT('0000000000'+ISNULL([Tell2],''),11))  PhoneNumber
      ,[PostCode] PostalCode
  FROM [HPInformation].[BaseJanbazInformation]  )x ";

                // Applies the same padding, then keeps only length-10 codes that pass
                // ValidateNationalCode, so a code from the first list may have no detail row. The
                // aliases NationalCode, HomeTel and JanbazCode match the property names read
                // below.
                SqlQuery = @"  SELECT * ,NationalNo NationalCode ,Tell1 HomeTel ,Code JanbazCode  FROM ( SELECT ISNULL([Code] , '') AS Code    
       ,[FirstName]
       ,[LastName]
       ,(SELECT RIGHT('0000000000'+ISNULL([NationalNo],''),10)) NationalNo  
  
      ,isnull([Percent],0)JanbazPercent
      ,  ISNULL([IdentifyNo],'') SHNo
      , ISNULL([FatherName] ,'')   FatherName 
	  ,     ISNULL([BirthDate]  ,'')   [BirthDate]
	  ,     ISNULL([IdentifyNoSeri] ,'') SHSeries
      , ISNULL([IdentifyNoSerial] ,'') SHSerial
      , ISNULL([Sex],0) Gender 
      , ISNULL([Address]  ,'')   [Address]
       , left(REPLACE( ISNULL([Tell1],''),'-_=+/ .,|\ ',''),11) [Tell1]  
      ,(SELECT RIGHT('0000000000'+ISNULL([Tell2],''),11))  PhoneNumber
	  ,ISNULL([PostCode],'') PostalCode
	  FROM [HPInformation].[BaseJanbazInformation]    )x
	  WHERE LEN(NationalNo)= 10 AND dbo.ValidateNationalCode(NationalNo) = 1    ";

            }


            string connection = SqlDataHelper.CreateConnectionString(dbName, dbUserName, dbPassword, ipAddress);

            var validNationalCode = await SqlDataHelper.CollectionFromSql(connection, validNatinalcodeQuery, new Dictionary<string, object>() { { "1", "1" } });
            
            // If either query returns nothing, the action ends with a bare 200 before anything is
            // written.
            if (validNationalCode == null || !validNationalCode.Any())
            {
                return Ok();
            }

            var getPatientList = await SqlDataHelper.CollectionFromSql(connection, SqlQuery, new Dictionary<string, object>() { { "1", "1" } });

            if (getPatientList == null || !getPatientList.Any())
            {
                return Ok();
            }

            // Stored national codes are loaded once, and each remote code is checked against them
            // in memory.
            var existPatient = await _context.Patients.Select(s => s.NationalCode).ToListAsync();

            int counter = 0;

            List<Patient> patient = new List<Patient>();

            foreach (var ssn in validNationalCode.Where(w => !existPatient.Contains(w.NationalNo)))
            {
                try
                {
                    counter++;

                    // The flush runs before the current patient is built, so the first batch holds
                    // at most 999 patients and later batches at most 1000.
                    if (counter == 1000)
                    {
                        _context.Patients.AddRange(patient);
                        await _context.SaveChangesAsync();
                        patient.Clear();

                        counter = 0;
                    }


                    string nationalNo = ssn.NationalNo;
                    // Scans the detail rows for each code, takes the first match, and leaves data
                    // null when nothing matches.
                    var data = getPatientList?.Where(w => w.NationalCode == nationalNo).FirstOrDefault();
                    string PBirthdate = data?.BirthDate ?? DateTime.Today;

                    // Missing names fall back to "-" and a missing phone number to "090". Only
                    // Gender 1 maps to Male, so 2 from the default query maps to Female. HomeTel's
                    // Replace strips the exact sequence "-_', /" as a whole. A birth date that is
                    // null or not 10 characters gives the current date and time; a failed Shamsi
                    // conversion gives today's date.
                    Patient pid = new Patient
                    {
                        Address = data?.Address,
                        FirstName = data?.FirstName ?? "-",
                        LastName = data?.LastName ?? "-",
                        FatherName = data?.FatherName ?? "-",
                        Gender = data?.Gender == 1 ? GenderType.Male : GenderType.Female,
                        HomeTel = data?.HomeTel.Replace("-_', /", ""),
                        PhoneNumber = data?.PhoneNumber ?? "090",
                        NationalCode = nationalNo,
                        IsActive = true,
                        BirthDate = (PBirthdate == null || PBirthdate.Length != 10) ? DateTime.Now : DateTimeExtensions.ConvertShamsiToMiladi(PBirthdate) ?? DateTime.Today,
                        JanbazCode = data?.JanbazCode,
                        EducationLevel = EducationLevel.Post_Diploma,
                        MaritalStatus = MaritalStatus.UnMarried

                    };

                    patient.Add(pid);

                }

                catch (Exception ex)
                {
                    // Any failure while building one patient is swallowed, which leaves that code
                    // out and moves on to the next.
                    string errror = ex.Message;
                    string e2 = ex.ToString();
                    var e3 = ex.Data;
                }
            }


            // Saves what is still pending after the last flush.
            _context.Patients.AddRange(patient);
            await _context.SaveChangesAsync();

            return Ok();

        }
        #endregion
    }
}
