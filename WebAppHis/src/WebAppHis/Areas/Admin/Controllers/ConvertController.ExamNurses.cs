/*
 * Creates login users for nurses read from a NurseList table in another SQL Server database. The
 * POST action validates the form, builds a connection from the form's database fields and reads
 * every row. It drops repeated national codes and codes already used as user names, then saves new
 * User entities in batches. Each user gets placeholder contact data, a fixed password hash and the
 * national code as email prefix. CreateFromExamHotel only fills the top-level location list for
 * its form.
 */
using Data;
using Entities.IdentityEntities;
using Entities.Person;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace WebAppHis.Areas.Admin.Controllers
{
    public partial class ConvertController : Controller
    {
        [HttpPost]
        public async Task<IActionResult> CreateFromExamNurse(HisServerSenderView vm)
        {
            // An invalid form is shown again, so the location list has to be refilled for the
            // view.
            if (!ModelState.IsValid)
            {
                ViewBag.location = new SelectList(await _context.Locations.Where(w => w.ParentLocationID == null).ToListAsync(), "Id",
                    "LocationName");
                return View(vm);
            }


            var fetchDataQuery = "Select * from NurseList ";

            string connection = SqlDataHelper.CreateConnectionString(dbName: vm.DbName
                , userName: vm.DbUserName
                , password: vm.DbPassword
                , ip: vm.IPAddress);

            var fetchData = await SqlDataHelper.CollectionFromSql(connection,
                fetchDataQuery,
                new Dictionary<string, Object?>()
                {
                        { "1", "1" },
                     }
            );

            // No rows means 200 OK and no change.
            if (fetchData == null || !fetchData.Any()) return Ok();

            var existData = await _context.Users.Select(s => s.UserName).ToListAsync();

            int counter = 0;
            int totalCount = 0;
            List<User> newEntity = new List<User>{};
            // DistinctBy keeps the first row per national code. The existence check compares the
            // raw code with stored UserName values.
            foreach (var item in fetchData.DistinctBy(b => b.NationalCode).Where(w => !existData.Contains(w.NationalCode)))
            {
                try
                {
                    counter++;
                    totalCount++;
                    // The flush runs before the current item is added, so the first batch holds
                    // 999 users and later ones 1000. For example, 2500 new codes are saved as 999,
                    // 1000 and a final 501.
                    if (counter == 1000)
                    {
                        _context.AddRange(newEntity);
                        await _context.SaveChangesAsync();
                        newEntity.Clear();
                        counter = 0;
                    }
                    User user = new User()
                    {
                        FirstName = item.FirstName,
                        LastName = item.LastName,
                        Gender = GenderType.UnDefined,
                        PhoneNumber = "09",
                        Email = $"{item.NationalCode}@email.ir",
                        NormalizedEmail = $"{item.NationalCode}@EMAIL.IR",
                        PasswordHash = "AQAAHSVEIDbQVIQHOQqcMxKNCJGdhEdcjvCaUYiJn+cVbIeInSSrl8EEC34OUyjhha+g5icvdIQ/F2Ni+y==",
                        ParentLocationId = 1,
                        Bio = item.ExpertiseTitle,
                        Description = item.ExpertiseTitle,
                        BirthDate = DateTime.Now,
                        IsActive = true,
                        UserName = RebuildNo(item.NationalCode),
                        NormalizedUserName =RebuildNo( item.NationalCode),
                        MaritalStatus = MaritalStatus.UnDefine,
                        EducationLevel = EducationLevel.Unknown,
                        IsFirstLogin = false,
                    };
                    newEntity.Add(user);

                }
                catch (Exception e)
                {
                    // An exception ends the request with its text. Batches already flushed stay
                    // saved, while users still in the list are not.
                    return Json($"{e.Message} / {e.ToString()}");
                }
            }
            _context.AddRange(newEntity);
            await _context.SaveChangesAsync();

            // totalCount counts every new code processed, across all batches.
            return Json($"{totalCount}  تعداد رکوردهای خوانده شده");
        }

        public async Task<IActionResult> CreateFromExamHotel()
        {
            ViewBag.location = new SelectList(await _context.Locations.Where(w => w.ParentLocationID == null).ToListAsync(), "Id",
                "LocationName");
            return View();
        }
    }
}
