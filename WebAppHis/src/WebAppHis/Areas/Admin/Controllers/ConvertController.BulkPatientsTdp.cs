/*
 * Copies every reception row from a second source schema into CollectPatients, much like
 * GetBulkPatients but with its own query and mapping. The connection string is built from the
 * caller's values, and the fixed query runs through SqlDataHelper. Each dynamic row becomes a
 * CollectPatients entity, and the whole list is saved once. This version also carries ReceptionID,
 * BeneficiaryName and InsuranceName and sets no LocationName. It leaves NationalCode and BirthDate
 * as the source returns them, without ISNULL defaults.
 */
using AutoMapper;
using Common;
using Data;
using Entities.HIS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Service.Contracts;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;

namespace WebAppHis.Areas.Admin.Controllers
{
    public partial class ConvertController : Controller
    {

        public async Task<IActionResult> GetBulkPatients1(string dbName, string dbUserName, string dbPassword, string ipAddress, int locationid, string bonyad = "", string azad = "", string garanti = "", string mosalah = "")
        {
            // JanbazCode defaults to an empty string here, not 0, and the reception columns are
            // read without ISNULL. The WHERE filter is commented out, so the table is read in
            // full.
            string SqlQuery = " SELECT isnull([DocumentCode],'') AS RecordNo ,[FirstName] ,[LastName] ,isnull([FatherName],'') FatherName \n" +
    " , case [Sex] WHEN 0 THEN 2 ELSE 1 END AS Gender \n" +
    " ,isnull([Address],'') Address ,left(isnull([TelephoneNumber],''),11) AS HomeTel ,left(isnull([MobileNumber],'') ,11) AS PhoneNumber \n" +
    " ,[NationalNo] AS NationalCode ,[BirthDate] ,  \n" +
    " cast (CASE[InsuranceCode] \n" +
    " WHEN '001' THEN 10--بنیاد \n" +
    " WHEN '002' THEN 1-- آزاد  \n" +
    " WHEN '003' THEN 12-- گارانتی  \n" +
    " WHEN '004' THEN 4  --مسلح  \n" +
    " ELSE 1 END AS int ) InsurerID   \n" +
    " ,isnull(JanbazCode,'') JanbazCode \n" +
    " ,cast(isnull(JanbazPercent,0) as int )JanbazPercent\n" +
    " ,cast(isnull(JanbazLocationId,0)as int ) JanbazLocationId \n" +
    " ,cast(JanbazCityId as int ) JanbazCityId \n" +
    " , ReceptionID , ReceptionCode ,ReceptionDate ,  RankNo, BeneficiaryName , InsuranceName  FROM [TDP].[HPPAtientManagement].[Reception] \n" +
    " -- WHERE LEN(NationalNo)= 10 AND dbo.[ValidateNationalCode](NationalNo) = 1  ";

            var connection = SqlDataHelper.CreateConnectionString(dbName, dbUserName, dbPassword, ipAddress);

            var getPatientList = await SqlDataHelper.CollectionFromSql(connection, SqlQuery, new Dictionary<string, object>() { { "1", "1" } });

            // A null or empty result returns 200 OK with nothing saved.
            if (getPatientList == null || getPatientList.Count() == 0)
            {
                return Ok();
            }

            List<CollectPatients> patient = new List<CollectPatients>();

            foreach (dynamic data in getPatientList)
            {
                string PBirthdate = data.BirthDate;

                // Gender is Male only for exactly 1. Since the query maps Sex 0 to 2 and every
                // other value to 1, Sex 0 becomes Female. RankNo, ReceptionID and the Janbaz
                // columns are assigned straight from the dynamic row, with no conversion step.
                CollectPatients pt = new CollectPatients()
                {
                    LocationID = locationid,
                    ReceptionID = data.ReceptionID,
                    ReceptionCode = data.ReceptionCode,
                    ReceptionDate = data.ReceptionDate,
                    RankNo = data.RankNo,
                    BeneficiaryName = data.BeneficiaryName,
                    InsuranceName = data.InsuranceName,

                    Address = data.Address,
                    FirstName = data.FirstName,
                    LastName = data.LastName,
                    FatherName = data.FatherName,
                    Gender = data.Gender == 1 ? Entities.Person.GenderType.Male : Entities.Person.GenderType.Female,
                    HomeTel = data.HomeTel,
                    PhoneNumber = data.PhoneNumber,
                    NationalCode = data.NationalCode,

                    IsActive = true,
                    BirthDate = PBirthdate,
                    JanbazCode = data.JanbazCode,
                    JanbaziLocationId = data.JanbazLocationId,
                    JanbazPercent = data.JanbazPercent,
                    RecordNo = data.RecordNo
                };

                patient.Add(pt);
            }

            // One SaveChangesAsync covers all rows. No existing CollectPatients rows are checked,
            // so repeating the call inserts the same rows again.
            _context.CollectPatients.AddRange(patient);

            await _context.SaveChangesAsync();

            return Ok();
        }
    }
}
