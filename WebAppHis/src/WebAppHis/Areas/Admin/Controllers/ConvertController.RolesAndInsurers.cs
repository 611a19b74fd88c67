/*
 * Holds the follow-up steps for the imports: role assignment, linking top-level locations to an
 * insurer, and the connection form model used by the POST actions. CreateRoles puts every doctor's
 * user in one role and every other user in a second role, creating that second role when it is
 * missing. CreateInsurers links each top-level location except Id 1 to InsurerId 1.
 * HisServerSenderView carries the source database details that the imports pass to
 * SqlDataHelper.CreateConnectionString.
 */
using Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using Entities.HIS;
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using Microsoft.EntityFrameworkCore;
using System.Text.Json.Serialization;

namespace WebAppHis.Areas.Admin.Controllers
{
    public partial class ConvertController : Controller
    {

        [HttpPost]
        public async Task<IActionResult> CreateRoles(HisServerSenderView vm)
        {
            // An invalid form is redisplayed with the top-level location list the view expects.
            if (!ModelState.IsValid)
            {
                ViewBag.location = new SelectList(await _context.Locations.Where(w => w.ParentLocationID == null).ToListAsync(), "Id", "LocationName");
                return View(vm);
            }

            var totalCount = 0;
            // Takes the first role whose Name contains the given text. It must exist whenever
            // there are doctors, because its Id is read inside the loop.
            var roles = await _context.Roles.Where(w => w.Name.Contains("پزشک")).FirstOrDefaultAsync();
            var doctors = await _context.Doctors.ToListAsync();
            var listRoles = new List<UserRole>();
            foreach (var item in doctors)
            {
                totalCount += 1;
                var locRol = new UserRole
                {
                    UserId = item.UserID,
                    RoleId = roles.Id,
                };
                listRoles.Add(locRol);
            }

            _context.AddRange(listRoles);
            await _context.SaveChangesAsync();
            // The list is reused for the second role, so it is cleared after the first save.
            listRoles.Clear();

            var users = await _context.Users.ToListAsync();
            // Users linked to a doctor are excluded from the second role, so each user gets
            // exactly one of the two roles here.
            var existUsers = doctors.Select(s => s.UserID).ToList();
            var nurseRole = await _context.Roles.FirstOrDefaultAsync(f => f.Name.Contains("پرستاران"));
            // A missing role is created and saved first, so its Id is known before the UserRole
            // rows refer to it.
            if (nurseRole == null)
            {
                var role = new Role("پرستاران", "پرستاران");
                await _context.AddAsync(role);
                await _context.SaveChangesAsync();
                nurseRole = role;
            }


            foreach (var item in users.Where(w => !existUsers.Contains(w.Id)))
            {
                totalCount += 1;
                var locRol = new UserRole
                {
                    UserId = item.Id,
                    RoleId = nurseRole.Id,
                };
                listRoles.Add(locRol);
            }

            _context.AddRange(listRoles);
            await _context.SaveChangesAsync();

            // totalCount is the number of UserRole rows created across both roles.
            return Json($"{totalCount}  تعداد رکوردهای خوانده شده");
        }

        /// <summary>
        /// Shows the form with the top-level locations.
        /// </summary>
        public async Task<IActionResult> CreateInsurers()
        {
            ViewBag.location = new SelectList(await _context.Locations.Where(w => w.ParentLocationID == null).ToListAsync(), "Id", "LocationName");
            return View();
        }

        [HttpPost]
        public async Task<IActionResult> CreateInsurers(HisServerSenderView vm)
        {
            if (!ModelState.IsValid)
            {
                ViewBag.location = new SelectList(await _context.Locations.Where(w => w.ParentLocationID == null).ToListAsync(), "Id", "LocationName");
                return View(vm);
            }

            var totalCount = 0;

            // Top-level locations are those without a parent, and Id 1 is left out.
            var locations = await _context.Locations.Where(w => w.ParentLocationID == null && w.Id != 1).ToListAsync();

            var insList = new List<InsurersLocations>();
            foreach (var item in locations)
            {
                totalCount += 1;
                var insLoc = new InsurersLocations
                {
                    LocationId = item.Id,
                    InsurerId = 1
                };

                insList.Add(insLoc);
            }
            await _context.AddRangeAsync(insList);
            await _context.SaveChangesAsync();


            return Json($"{totalCount}  تعداد رکوردهای خوانده شده");

        }


        /// <summary>
        /// Holds the source database connection details. All four are required and at most 50
        /// characters long, and JsonIgnore keeps DbUserName and DbPassword out of JSON
        /// serialization.
        /// </summary>
        public class HisServerSenderView
        {
            [Display(Name = "IP")]
            [JsonPropertyName("IPAddress")]
            [Required]
            [MaxLength(50)]
            public string IPAddress { get; set; }
            [Display(Name = "DbName")]
            [JsonPropertyName("DbName")]
            [Required]
            [MaxLength(50)]
            public string DbName { get; set; }
            [Display(Name = "DbUserName")]
            [JsonIgnore]
            [Required]
            [MaxLength(50)]
            public string DbUserName { get; set; }
            [Display(Name = "DbPassword")]
            [JsonIgnore]
            [Required]
            [MaxLength(50)]
            public string DbPassword { get; set; }
            public int LocationID { get; set; }
            // The login of another HIS's web service and the ids it knows this centre by.
            public string UserName { get; set; }
            public string Password { get; set; }
            public string Organization { get; set; }
            public int LocationServiceId { get; set; }
            public string INFOPROV { get; set; }

        }

        private class CheckDuplicatePatient
        {
            public int ReceptionID { get; set; }
            public string ReceptionCode { get; set; }
            public string ReceptionDate { get; set; }

        }
    }
}
