/*
 * Runs a stored procedure with credentials from FishSalaryAccount and turns each returned dynamic
 * row into a patient User. Query failures are swallowed and give null; mapping failures are
 * written to the console and rethrown.
 */
#region using

using Microsoft.AspNetCore.Mvc;
using Data;
using Microsoft.AspNetCore.Cors;
using WebAppHis.Areas.VELTEVEX.Controllers;
using Entities.Person;
using AutoMapper;
using System.Data.Common;
using Microsoft.AspNetCore.Http.HttpResults;
using Entities.IdentityEntities;
using System;
using Service.Contracts;
using ViewModels.HIS;

#endregion

namespace WebAppHis.Areas.TurnRatings.Controllers
{
    public partial class TurnRatingReceptionController : BaseVELTEVEXController
    {
        private async Task<List<User>> ExecuteSPAsync(AdmissionParamsViewModel viewmodel)
        {
            string Sql = "TrunRatingPatientList  @f1 @f2 @f3 @f4 ";
            string connection = SqlDataHelper.CreateConnectionString("", FishSalaryAccount["UserName"], FishSalaryAccount["Password"], "");
            IEnumerable<dynamic> result;
            try
            {
                // Parameters are passed as a name-to-value dictionary, and the rows come back as
                // dynamic objects.
                result = await SqlDataHelper.CollectionFromSql(connection, Sql, new Dictionary<string, object>
                {
                    { "@f1", " " }
                });
            }
            catch (Exception)
            {
                // A failed query gives null rather than an empty list, so callers must check for
                // null before using the result.
                return null;
            }

            List<User> model = new List<User>();
            try
            {
                // Members of each dynamic row are resolved at run time, so a missing column or an
                // incompatible type throws here and reaches the catch below.
                model = result.Select(s =>
                {
                    User c = new User();
                    c.UserName = s.NationalCode;
                    c.FirstName = s.FirstName;
                    c.LastName = s.LastName;
                    c.BirthDate = s.BirthDate;
                    c.PersianBirthDate = s.PersianBirthDate;
                    // Only 1 maps to Married; every other value, including 0, maps to UnMarried.
                    // Gender follows the same rule with Male.
                    c.MaritalStatus = s.MarriedStatus == 1 ? MaritalStatus.Married : MaritalStatus.UnMarried;
                    c.Gender = s.GenderType == 1 ? GenderType.Male : GenderType.Female;
                    c.AssistType = AssistType.Patient;
                    c.NationalCode = s.NationalCode;
                    c.Code = s.Code;
                    c.PhoneNumber = s.PhoneNumber;
                    // IsActive is true only when the column equals exactly 1.
                    c.IsActive = s.IsActive == 1;
                    c.Address = s.Address;
                    c.HomeTel = s.HomeTel;
                    c.FatherName = s.FatherName;
                    c.PasswordHash = s.PhoneNumber;
                    return c;
                }).ToList();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                // A bare throw keeps the original stack trace after the console log.
                throw;
            }
            return model;
        }
    }
}
