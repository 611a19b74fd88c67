/*
 * Brings doctors and nurses into the identity tables and links users to roles.
 * CreateFromExamDoctor calls a remote doctors endpoint and makes sure a HisServerSender and
 * Hospital exist for the chosen location service. It then creates a Doctor-type user for each
 * unknown national code, refreshes the name and phone of a known one, and fills the location's
 * HISPROV if it is empty. CreateDoctorsRole and CreateNursesRole give a role to users who have
 * none yet: the first to users linked to a doctor record, the second to users linked to none. The
 * GET actions only fill ViewBag.location for their forms.
 */
using Common;
using Entities.HIS;
using Entities.HIS.ThirdParty.Doctor;
using Common.Service;
using Entities.IdentityEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using ViewModels;

namespace WebAppHis.Areas.Admin.Controllers;

public partial class ConvertController : Controller
{
    public async Task<IActionResult> CreateFromExamDoctor()
    {
        // Only locations without a parent are offered, as Id and LocationName pairs.
        ViewBag.location = new SelectList(await _context.Locations.Where(w => w.ParentLocationID == null).ToListAsync(), "Id", "LocationName");
        return View();
    }

    [HttpPost]
    public async Task<IActionResult> CreateFromExamDoctor(HisServerSenderView vm)
    {
        // vm.IPAddress is used unchanged as the URL prefix, so it has to end with a slash for the
        // path to join correctly.
        string url = $"{vm.IPAddress}api/doctors/list-doctors-by-kind-dep";
        // Only page 1 is requested, with counts set to 1000.
        doctorRequestDto data = new()
        {
            counts = 1000,
            page = 1,
        };
        DoctorResponseDetalDto doctors = await ApiService.GetApiResult<DoctorResponseDetalDto?>(url, vm.UserName, vm.Password, vm.Organization, data);

        // A hospital matches only when both the location service and the location agree with the
        // form.
        var hospital = await _context.Hospitals.FirstOrDefaultAsync(w => w.LocationServiceId == vm.LocationServiceId && w.LocationsId == vm.LocationID);
        if (hospital == null)
        {
            HisServerSender his_ = new()
            {
                LocationServiceId = vm.LocationServiceId,
                INFOPROV = vm.INFOPROV,
                Ip = vm.IPAddress,
                LocationsId = vm.LocationID,
                UserName = vm.UserName,
                RegisterDate = DateTime.Now,
                Password = vm.Password,
                Organization = vm.Organization
            };
            // The sender is saved first so that his_.Id is filled in before the Hospital row that
            // points to it is built and saved.
            await _context.HisServerSenders.AddAsync(his_);
            await _context.SaveChangesAsync();

            hospital = new()
            {
                LocationServiceId = vm.LocationServiceId,
                Hospitalkind = 1,
                HISPROV = vm.INFOPROV,
                IP = vm.IPAddress,
                LocationsId = vm.LocationID,
                RegisterDate = DateTime.Now,
                HisServerSenderId = his_.Id
            };
            await _context.Hospitals.AddAsync(hospital);
            await _context.SaveChangesAsync();

        }

        // Only Doctor-type users are loaded for the update step. A matching user name of another
        // type is therefore neither created, because it exists, nor updated, because it is not in
        // this list.
        var users = await _context.Users.Where(w => w.Type == "Doctor").ToListAsync();
        string? defalutPass = ApiService.RemovePadLeftZero(ConstBasic.DefalutPassword);
        // The default password is prepared once and shared by every user created in this call.
        defalutPass = await PasswordHelper.EncryptPasswordAsyncclass(defalutPass);
        // The property pattern goes ahead only when the response, its result and a non-empty
        // doctorList are all present.
        if (doctors is { result: { doctorList.Count: > 0 } })
        {
            foreach (var item in doctors.result.doctorList)
            {
                // Normalising the code first keeps the existence check, the lookup below and the
                // new UserName in agreement.
                item.nationalCode = ApiService.RemovePadLeftZero(item.nationalCode);

                // IsExistUserName queries the database each time, and each new user is saved
                // before the next item. A code repeated in the API list is therefore created once
                // and then falls through to the update branch.
                if (IsExistUserName(item.nationalCode) == false)
                {
                    var user = new User()
                    {
                        Type = "Doctor",
                        AccessFailedCount = 0,
                        ConcurrencyStamp = Guid.NewGuid().ToString(),
                        EmailConfirmed = false,
                        FirstName = ApiService.RemovePadLeftZero(item.firstname),
                        LastName = ApiService.RemovePadLeftZero(item.lastname),
                        LockoutEnabled = false,
                        LockoutEnd = null,
                        PasswordHash = defalutPass,
                        PhoneNumber = ApiService.RemovePadLeftZero(item.mobile),
                        PhoneNumberConfirmed = false,
                        SecurityStamp = Guid.NewGuid().ToString(),
                        TwoFactorEnabled = false,
                        UserName = ApiService.RemovePadLeftZero(item.nationalCode),
                        NormalizedUserName = ApiService.RemovePadLeftZero(item.nationalCode)?.ToUpper(),
                    };
                    await _context.Users.AddAsync(user);
                    await _context.SaveChangesAsync();
                    continue;
                }

                // The users list was loaded before the loop, so users created earlier in this call
                // are not found here and get no update.
                var userItem = users.FirstOrDefault(s => s.UserName == item.nationalCode);
                if (userItem != null)
                {
                    userItem.FirstName = ApiService.RemovePadLeftZero(item.firstname);
                    userItem.LastName = ApiService.RemovePadLeftZero(item.lastname);
                    userItem.PhoneNumber = ApiService.RemovePadLeftZero(item.mobile);
                    _context.Update(userItem);
                    await _context.SaveChangesAsync();
                }
            }
        }

        var location = await _context.Locations.FindAsync(vm.LocationID);
        // HISPROV is written only when it is null, so an existing value is kept.
        if (location is { HISPROV: null })
        {
            location.HISPROV = vm.INFOPROV;
            _context.Locations.Update(location);
            await _context.SaveChangesAsync();
        }

        return Json("");
    }


    /// <summary>
    /// Runs a synchronous database query on UserName, compared with the already normalised code.
    /// </summary>
    private bool IsExistUserName(string? nationalCode)
    {
        return _context.Users.Any(w => w.UserName == nationalCode);
    }

    public async Task<IActionResult> CreateDoctorsRole()
    {
        // The first role whose Description contains "Doctors" is used.
        var role = await _context.Roles.Where(w => w.Description.Contains("Doctors")).FirstOrDefaultAsync();
        if (role == null) return Json("نقش پزشک پیدا نشد");

        var users = await _context.Doctors.Where(w => w.UserID != null).ToListAsync();
        // Users holding any role at all are left out, not only those that already hold this one.
        var usersRoleIds = await _context.UserRoles.Select(s => s.UserId).ToListAsync();

        List<UserRole>? userRoles = new();

        foreach (var item in users.Where(w => !usersRoleIds.Contains(w.UserID)))
        {
            var userRole = new UserRole
            {
                RoleId = role.Id,
                UserId = item.UserID
            };
            userRoles.Add(userRole);
        }

        // With nothing to add, no rows are written and the reported count is 0.
        await _context.AddRangeAsync(userRoles);
        await _context.SaveChangesAsync();


        return Json($"رکوردهای انجام شده {userRoles.Count}");
    }

    public async Task<IActionResult> CreateNursesRole()
    {
        var role = await _context.Roles.Where(w => w.Description.Contains("Nurses")).FirstOrDefaultAsync();
        if (role == null) return Json("نقش پزشک پیدا نشد");

        // Every user without a Doctor record gets the nurse role, whatever that user's Type.
        var users = await _context.Users.Where(w => !_context.Doctors.Any(d => d.UserID == w.Id)).ToListAsync();
        var usesrRoleIds = await _context.UserRoles.Select(s => s.UserId).ToListAsync();

        List<UserRole>? userRoles = new();

        // As for doctors, a user with any existing role is skipped.
        foreach (var item in users.Where(w => !usesrRoleIds.Contains(w.Id)))
        {
            var userRole = new UserRole
            {
                RoleId = role.Id,
                UserId = item.Id
            };
            userRoles.Add(userRole);
        }

        await _context.AddRangeAsync(userRoles);
        await _context.SaveChangesAsync();


        return Json($"رکوردهای انجام شده {userRoles.Count}");
    }

    public async Task<IActionResult> CreateFromExamNurse()
    {
        ViewBag.location = new SelectList(await _context.Locations.Where(w => w.ParentLocationID == null).ToListAsync(), "Id", "LocationName");
        return View();
    }
}
