/*
 * Copies every row of a reception table in another SQL Server database into the CollectPatients
 * set of this application's context. GetBulkPatients builds a connection string from its arguments
 * and runs one fixed query through SqlDataHelper. It turns each returned dynamic row into a
 * CollectPatients entity and saves them all with a single SaveChangesAsync call. Null defaults,
 * gender codes, insurer numbers and phone length are settled in the SQL text itself, so the C#
 * mapping mostly copies columns across.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Data;
using Entities.HIS;
using Entities.Person;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace WebAppHis.Areas.Admin.Controllers;

public partial class ConvertController : Controller
{
   public async Task<IActionResult> GetBulkPatients(string dbName , string dbUserName ,string dbPassword ,string ipAddress , int locationid , string bonyad = "" , string azad = "" , string garanti = "" , string mosalah = "")
    {
        // The WHERE clause sits behind a SQL comment, so every reception row is read. Sex 0
        // becomes Gender 2, and any other value, NULL included, falls to the ELSE branch and
        // becomes 1. Both phone columns are cut to their first 11 characters.
        var SqlQuery = " SELECT isnull([DocumentCode],'') AS RecordNo ,[FirstName] ,[LastName] ,isnull([FatherName],'') FatherName \n , case [Sex] WHEN 0 THEN 2 ELSE 1 END AS Gender \n ,isnull([Address],'') Address ,left(isnull([TelephoneNumber],''),11) AS HomeTel ,left(isnull([MobileNumber],'') ,11) AS PhoneNumber \n , isnull([NationalNo],'') AS NationalCode ,isnull([BirthDate],'') BirthDate ,  \n cast (CASE[InsuranceCode] \n WHEN '001' THEN 10--بنیاد \n WHEN '002' THEN 1-- آزاد  \n WHEN '003' THEN 12-- گارانتی  \n WHEN '004' THEN 4  --مسلح  \n ELSE 1 END AS int ) InsurerID   \n ,isnull(JanbazCode,0) JanbazCode \n ,cast(isnull(JanbazPercent,0) as int )JanbazPercent\n ,cast(isnull(JanbazLocationId,0)as int ) JanbazLocationId \n ,cast(JanbazCityId as int ) JanbazCityId \n-- , isnull(ReceptionID,0) ReceptionID \n, isnull(ReceptionCode,'') ReceptionCode,isnull(ReceptionDate,'') ReceptionDate ,  isnull(RankNo,0) RankNo \n--, isnull(BeneficiaryName , '') BeneficiaryName \n--, isnull(InsuranceName,'') InsuranceName \n FROM [HPClinic].[dbo].[Reception] \n -- WHERE LEN(NationalNo)= 10 AND dbo.[ValidateNationalCode](NationalNo) = 1  " ;

        var connection =  SqlDataHelper.CreateConnectionString(dbName , dbUserName , dbPassword , ipAddress) ;

        // The query text contains no parameter placeholder.
        var getPatientList = await SqlDataHelper.CollectionFromSql(connection ,SqlQuery , new Dictionary<string, object>
        {
            {
                "1", "1"
                 
            }


        });
        // A null or empty result ends the call with 200 OK and nothing written.
        if (getPatientList == null || getPatientList.Count() == 0)
        {
            return Ok();
        }

        List<CollectPatients >patient = new List<CollectPatients >() ;
        var recentdata =await _context.CollectPatients.ToListAsync();
        List<string> ReceptionCode = recentdata.Select(s => s.ReceptionCode).ToList();

        List<string> ReceptionDate = recentdata.Select(s => s.ReceptionDate).ToList();

        List<int> ReceptionID = recentdata.Select(s => s.ReceptionID).ToList();
        
        foreach (dynamic data in getPatientList)
        {
            string PBirthdate = data.BirthDate;
            // Every row gets the caller's locationid and the same fixed LocationName. Gender 1 or
            // null maps to Male and anything else to Female, so with the SQL above Sex 0 → 2 →
            // Female. RankNo goes through ToString and int.Parse, so any numeric column type ends
            // as an int. JanbazCode is defaulted to 0 by the query and is stored as text, such as
            // "0".
            var pt = new CollectPatients
            {
                LocationID = locationid,
                LocationName = "مرکز نمونه" ,
                ReceptionCode = data.ReceptionCode,
                ReceptionDate = data.ReceptionDate ,
                RankNo =int.Parse(data.RankNo.ToString()),
                Address = data.Address,
                FirstName = data.FirstName,
                LastName = data.LastName,
                FatherName = data.FatherName,
                Gender = data.Gender == 1 || data.Gender == null ? GenderType.Male : GenderType.Female, 
                HomeTel = data.HomeTel,
                PhoneNumber = data.PhoneNumber,
                NationalCode = data.NationalCode,
                IsActive = true, 
                BirthDate = PBirthdate,
                JanbazCode = data.JanbazCode.ToString(),
                JanbazPercent = data.JanbazPercent,
                JanbaziLocationId = data.JanbazLocationId,
               RecordNo = data.RecordNo
            };
            
            patient.Add(pt);
            
        }

        // All rows are added and saved together at the end, so an exception while mapping any row
        // leaves the method before anything is written. Nothing here checks for rows saved by an
        // earlier call, so repeating the call inserts the same rows again.
        _context.CollectPatients.AddRange(patient);
        await _context.SaveChangesAsync();
        return Ok();

        
       
        return null;
        
    }

   
        
}
