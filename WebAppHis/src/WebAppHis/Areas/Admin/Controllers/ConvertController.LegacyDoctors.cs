/*
 * Imports doctors from an external SQL Server table into local Doctors, each tied to an identity
 * User. The Index post reads every source row, keeps one row per national code and skips codes
 * that a stored doctor already has. Each doctor is linked to an existing user with the same
 * national code, or given a new user saved along with it. Pending doctors are saved in batches of
 * up to 1000, and the action reports how many rows it processed.
 */
using AutoMapper;
using Common.Utilities;
using Data;
using Entities.HIS;
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using ViewModels;

namespace WebAppHis.Areas.Admin.Controllers
{
    public partial class ConvertController : Controller
    {
        /// <summary>
        /// لیست نوبت ها از سیستم قدیم جهت تبدیل شماره نوبت
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public async Task<IActionResult> Index(HisServerSenderView vm)
        {
            if (ModelState.IsValid)
            {
                string sql = $"Select * from DrF ";
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("1", "1");

                // The source database comes from the posted form, and all rows of the table are
                // read into memory at once.
                var res = await SqlDataHelper.CollectionFromSql(SqlDataHelper.CreateConnectionString(vm.DbName, vm.DbUserName, vm.DbPassword, vm.IPAddress), sql, dic);

                if (res != null && res.Any())
                {
                    // National codes of stored doctors, loaded once for the duplicate filter
                    // below.
                    var existData = await _context.Doctors.Select(s => s.NationalCode).ToListAsync();

                    var doctorModel = res.Select(s => s.NationalCode).Distinct().ToList();
                    var doctorModelList = res.DistinctBy(b => b.NationalCode).ToList();
                    // All users are loaded once; since the rows below are distinct by national
                    // code, no user created in this run has to be found again.
                    var users = await _context.Users.ToListAsync();

                    var count = 0;
                    var countDb = 0;
                    List<Doctors> doctors = new List<Doctors>();
                    // DistinctBy keeps the first source row for each national code, and the
                    // dynamic code is cast to string to compare it with the stored codes.
                    foreach (var item in res.DistinctBy(b => b.NationalCode).Where(w => !existData.Contains((string)w.NationalCode)))
                    {
                        count++;
                        countDb++;
                        // The 1000th doctor flushes the 999 pending before it. countDb is never
                        // reset, so it counts every row handed to the loop and is the number
                        // reported at the end.
                        if (count == 1000)
                        {
                            _context.AddRange(doctors);
                            await _context.SaveChangesAsync();
                            doctors.Clear();
                            count = 0;

                        }
                        try
                        {
                            // Registration, phone and national numbers keep only their digits. The
                            // source GenderType is cast straight to the enum, so its numbers must
                            // match GenderType. Job and field ids are fixed for every doctor, and
                            // a birth date that fails Shamsi conversion becomes the current date
                            // and time.
                            Doctors doctor = new Doctors
                            {
                                FirstName = item.FirstName,
                                LastName = item.LastName,
                                RegisterationNo = RebuildNo(item.RegNo),
                                Description = item.Description,
                                DoctorJobId = 1, // Get From Dictionary
                                DoctorFieldId = 20, // Get From Dictionary
                                Gender = (Entities.Person.GenderType)item.GenderType,
                                PhoneNumber = RebuildNo(item.PhoneNumber.ToString()),
                                NationalCode = RebuildNo(item.NationalCode.ToString()),
                                IsActive = true,
                                BirthDate = (item.BirthDate as string).ConvertShamsiToMiladi() ?? DateTime.Now,
                                EducationLevel = DoctorsEducationLevels.General,
                            };

                            // The lookup uses the source national code as read, without the digit
                            // stripping applied to the doctor's own copy.
                            string? userId = users.FirstOrDefault(w => w.NationalCode == item.NationalCode)?.Id;

                            if (userId == null)
                            {
                                // A new user gets an email and a user name built from the national
                                // code, with the user name reduced to digits, and its gender is
                                // left undefined.
                                var newUser = new User
                                {
                                    FirstName = item.FirstName,
                                    LastName = item.LastName,
                                    Gender = Entities.Person.GenderType.UnDefined,
                                    PhoneNumber = "091",
                                    Email = string.Format("{0}@email.ir", item.NationalCode),
                                    NormalizedEmail = string.Format("{0}@email.ir", item.NationalCode),
                                    PasswordHash = "PASSWORD_HASH_PLACEHOLDER",
                                    ParentLocationId = 1,
                                    Description = item.Description,
                                    BirthDate = (item.BirthDate as string).ConvertShamsiToMiladi() ?? DateTime.Now,
                                    IsActive = true,
                                    NationalCode = item.NationalCode,
                                    UserName = RebuildNo(item.NationalCode.ToString()),
                                    NormalizedUserName = RebuildNo(item.NationalCode.ToString()),
                                    IsFirstLogin = false,
                                };
                                // Through the navigation property, EF inserts the user in the same
                                // SaveChanges as the doctor and sets the doctor's foreign key
                                // itself.
                                doctor.User = newUser; //Link new User and new Doctor by Navigation Property
                            }
                            else
                            {
                                doctor.UserID = userId;
                            }

                            doctors.Add(doctor);

                        }
                        catch (Exception ex)
                        {
                            // The first failing row ends the run with the exception text; batches
                            // already saved stay in the database.
                            return Json(ex.Message + " / " + ex.ToString());
                        }

                    }

                    _context.AddRange(doctors);
                    await _context.SaveChangesAsync();

                    return Json($"{countDb}  تعداد رکوردهای خوانده شده");
                }
                // A valid post that returns no source rows gets a bare 200.
                return Ok();
            }

            // On an invalid form the view is shown again with the top-level location drop-down
            // refilled.
            ViewBag.location = new SelectList(await _context.Locations.Where(w => w.ParentLocationID == null).ToListAsync(), "Id", "LocationName");
            return View(vm);

        }

    }
}
