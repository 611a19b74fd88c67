/*
 * Imports patients from an external SQL Server database into local Patients, keyed by national
 * code. GetPatientsMy runs two raw queries on one connection: one for the distinct national codes
 * and one for full patient rows. For each code not yet stored locally, it looks up the code's row,
 * maps it to a Patient and adds it to a pending list. That list is flushed every 1000 codes. A
 * code without a matching row is skipped, and so is any row whose mapping throws.
 */
using System;
using Common.Utilities;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Data;
using Entities.HIS;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace WebAppHis.Areas.Admin.Controllers
{
    public partial class ConvertController : Controller
    {

        public async Task<IActionResult> GetPatientsMy(string dbName, string dbUserName, string dbPassword, string ipAddress,
                                                   int locationid,
                                                   string bonyad = "", string azad = "", string garanti = "", string mosalah = "")
        {

            // The default queries read receptions whose NationalNo is exactly 10 characters and
            // passes the database function ValidateNationalCode. Gender maps Sex 0 to 2 and any
            // other value to 1, and InsuranceCode becomes a local insurer id, with 1 as the
            // fallback.
            string validNatinalcodeQuery = @"SELECT  DISTINCT NationalNo   FROM HPPAtientManagement.Reception r 
WHERE LEN(r.NationalNo)= 10 AND dbo.[ValidateNationalCode](r.NationalNo) = 1";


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

            int x = 1;
            // x is 1, so this branch always runs and replaces both queries with queries over
            // BaseJanbazInformation.
            if (x == 1)
            {
                // NationalNo is left-padded with zeros to 10 characters: 12345 becomes 0000012345,
                // null becomes ten zeros, and a longer value keeps its last 10. This code list has
                // no validity filter; codes with no row in the second query are skipped later.
                validNatinalcodeQuery = @" SELECT DISTINCT x.NationalNo FROM ( SELECT [Code]       ,[FirstName]       ,[LastName]       ,(SELECT RIGHT('0000000000'+ISNULL([NationalNo],''),10)) NationalNo          ,isnull([Percent],0)JanbazPercent      , [IdentifyNo] SHNo      ,[FatherName]      ,[BirthDate]      ,[IdentifyNoSeri] SHSeries      ,[IdentifyNoSerial]  SHSerial      ,[Sex] Gender       ,[Address]       ,[Tell1]        ,(SELECT RIGHT('0000000000'+ISNULL([Tell2],''),11))  PhoneNumber      ,[PostCode] PostalCode  FROM [HPInformation].[BaseJanbazInformation]  )x ";

                // The detail query pads NationalNo the same way, then keeps only length-10 codes
                // that pass ValidateNationalCode. It exposes NationalCode, HomeTel and JanbazCode
                // aliases for the mapping below, and Gender here is the raw Sex value, with null
                // read as 0.
                SqlQuery = @"  SELECT * ,NationalNo NationalCode ,Tell1 HomeTel ,Code JanbazCode  FROM ( SELECT ISNULL([Code] , '') AS Code           ,[FirstName]       ,[LastName]       ,(SELECT RIGHT('0000000000'+ISNULL([NationalNo],''),10)) NationalNo            ,isnull([Percent],0)JanbazPercent      ,  ISNULL([IdentifyNo],'') SHNo      , ISNULL([FatherName] ,'')   FatherName  ,     	   ISNULL([BirthDate]  ,'')   [BirthDate] ,     	    ISNULL([IdentifyNoSeri] ,'') SHSeries      , ISNULL([IdentifyNoSerial] ,'') SHSerial      , ISNULL([Sex],0) Gender           , ISNULL([Address]  ,'')   [Address]  , left(REPLACE( ISNULL([Tell1],''),'-_=+/ .,|\ ',''),11) [Tell1]           ,(SELECT RIGHT('0000000000'+ISNULL([Tell2],''),11))  PhoneNumber           	  ,ISNULL([PostCode],'') PostalCode         FROM [HPInformation].[BaseJanbazInformation]    )x	  WHERE LEN(NationalNo)= 10 AND dbo.ValidateNationalCode(NationalNo) = 1    ";

            }
            var connection = SqlDataHelper.CreateConnectionString(dbName, dbUserName, dbPassword, ipAddress);

            var validNationalCode = await connection.CollectionFromSql(validNatinalcodeQuery, new Dictionary<string, object>()
                {{"1","1"}});

            // When no codes or no rows come back, the action ends with a bare 200 before the local
            // database is touched.
            if (validNationalCode == null || validNationalCode.Count() == 0)
            {
                return Ok();
            }

            var getPatientList = await connection.CollectionFromSql(SqlQuery, new Dictionary<string, object>() {
                                                                                                                { "1", "1" }
            });

            if (getPatientList == null || getPatientList.Count() == 0)
            {
                return Ok();
            }

            // All stored national codes are loaded into memory once, so the filter below checks
            // each remote code against a list instead of issuing a query per code.
            var existPatient = await _context.Patients.Select(s => s.NationalCode).ToListAsync();

            int counter = 0;
            List<Patient> patient=new List<Patient>();
            // Each code is a dynamic row from the first query, and only codes absent locally are
            // visited.
            foreach (dynamic ssn in validNationalCode.Where(w => !existPatient.Contains(w.NationalNo)))
            {
                try
                {
                    counter++;
                    // The counter grows for every visited code, including ones skipped below. The
                    // flush runs before the current patient is built, so the first flush saves at
                    // most 999 patients.
                    if (counter == 1000)
                    {
                         _context.Patients.AddRange(patient);
                         await _context.SaveChangesAsync();
                         patient.Clear();
                         counter = 0;
                    }
                    string nationalNo = ssn.NationalNo;

                    // Scans the whole detail list for each code; if the source has several rows
                    // for one code, the first one is used.
                    var data = getPatientList?.FirstOrDefault(w => w.NationalCode == nationalNo);
                    
                    // A code with no detail row, such as one rejected by the second query's
                    // filters, produces no patient.
                    if (data== null)
                    {
                        continue;
                    }
                    List<PatientRecords> recordNo = new List<PatientRecords>();
                    recordNo.Add(new PatientRecords()
                    {
                        InsertBy = "cfaee483-c71b-416f-9071-2672126f2c54",
                        IsActive = true,
                        LocationID = locationid,
                        NationalCode = nationalNo,
                    });

                    // Only Gender 1 becomes Male; every other value becomes Female. A birth date
                    // is converted from Shamsi only when its string is 10 characters long, and any
                    // other length or a failed conversion gives today's date. The HomeTel Replace
                    // removes the exact sequence "-_', /" as one substring, not each of those
                    // characters.
                    var pt = new Patient
                    {
                        Address= data?.Address,
                        FirstName= data?.FirstName,
                        LastName= data?.LastName,
                        FatherName= data?.FatherName,
                        Gender = data?.Gender == 1? Entities.Person.GenderType.Male : Entities.Person.GenderType.Female, 
                        PhoneNumber = data?.PhoneNumber,
                        NationalCode = nationalNo,
                        IsActive = true ,
                        
                        BirthDate = data?.BirthDate.Length == 10
                         ? (DateTime?)(data.BirthDate as string).ConvertShamsiToMiladi() ?? DateTime.Today
                         : DateTime.Today,
                        JanbazCode = data?.JanbazCode,
                        EducationLevel = Entities.Person.EducationLevel.Unmatriculated,
                        MaritalStatus = Entities.Person.MaritalStatus.UnMarried,
                        HomeTel = data?.HomeTel.Replace("-_', /", ""),
                    };
                    
                    patient.Add(pt);
                  


                }
                catch (Exception ex)
                {

                    // A failure while mapping one code is swallowed, so that patient is left out
                    // and the loop moves on.
                    string e2 = ex.ToString();
                    var e3 = ex.Data;
                }


            }

            // Saves whatever is still pending after the last flush.
            _context.Patients.AddRange(patient);
            await _context.SaveChangesAsync();
            return Ok();
        }

    }


}
