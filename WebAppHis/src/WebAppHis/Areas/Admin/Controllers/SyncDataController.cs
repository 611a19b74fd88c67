/*
 * Copies identity and doctor data between the local portal database (`_context`) and a sync
 * database (`_syncDb`). `SyncRoles`, `SyncRoleClaims` and `SyncDoctorsFromParent` read whole
 * server views from `_syncDb` and write the missing rows into `_context`. `CreateFromSyncUsers`
 * and `CreateFromSyncDoctors` build local users from the `ASyncUsers` and `ASyncDoctors` staging
 * tables that live in `_context` itself. `PushDoctors` goes the other way, copying every local
 * doctor into temp rows in `_syncDb`. Every method loads full tables into memory and matches keys
 * in lists, and most finish with a single `SaveChangesAsync`, so one call's adds and removes are
 * committed together.
 */
using Data;
using Data.Contexts;
using Entities.BaseEntities;
using Entities.HIS;
using Entities.IdentityEntities;
using Entities.Person;
using Common.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Service.Contracts;
using System.ComponentModel;
using ViewModels.ReportRequiermentsViewModels;
using ViewModels.SyncDbViewmodel;
using WebAppHis.Areas.Admin.Controllers;
using Data.UnitOfWork;

namespace WebAppHis.Areas.Admin.Controllers
{

    [Area("Admin")]
    [DisplayName("مدیریت سامانه|تعریف سال مالی")]
    [Description("اطلاعات پایه")]
    public class SyncDataController : BaseAdminController
    {
        /// <summary>
        /// Local database that receives roles, claims, users and doctors; it also holds the
        /// `ASyncDoctors` and `ASyncUsers` staging tables.
        /// </summary>
        private readonly PortalDbContext _context;
        /// <summary>
        /// Source of the server views read by the pull methods, and target of the temp doctor rows
        /// written by `PushDoctors`.
        /// </summary>
        private readonly SyncDbContext _syncDb;
        private readonly IApplicationUserManager _userManager;
        private readonly IGUnitOfWork<SyncDbContext> _uw;


        /// <summary>
        /// The user manager and portal context are also handed to the base admin controller, so the
        /// base and this class share the same `PortalDbContext` instance.
        /// </summary>
        public SyncDataController(IApplicationUserManager userManager, PortalDbContext context, SyncDbContext syncDb, IGUnitOfWork<SyncDbContext> uw) : base(userManager, context)
        {
            _context = context;

            _syncDb = syncDb;
            _userManager = userManager;
            _uw = uw;
        }


        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public IActionResult Index()
        {
            // Route values are read with `?.`, so a missing area, action or controller yields null
            // rather than an exception; the table view model is built from these plus the class
            // description of `User`.
            string area = ControllerContext.RouteData.Values["area"]?.ToString();
            string action = ControllerContext.RouteData.Values["action"]?.ToString();
            string RouteName = ControllerContext.RouteData.Values["controller"]?.ToString();
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(area, RouteName, typeof(User).GetClassDescription(), 0, "", "", "_Table", "");

            // Returns the shared `IndexPublic1` view instead of a view named after this action.
            return View("IndexPublic1");

        }
      
        /// <summary>
        /// Insert-only pull of roles matched by `Id`: server roles A, B, C with local A adds B and
        /// C. Local roles whose `Id` already exists are left unchanged even if the server's name or
        /// description differs.
        /// </summary>
        public async Task<SyncResult> SyncRoles()
        {
            List<SyncRolesView> fetchRoles = await _syncDb.SyncRolesView.ToListAsync();

            // An empty server result is treated as a read failure, returning false with a count of
            // 0 rather than reporting a successful sync of nothing.
            if (!fetchRoles.Any()) return new SyncResult(false, "خطا در خواندن نقشهای سرور",0,"");

            List<Role> localRoles = await _context.Roles.ToListAsync();
            List<string> localRolesIds = localRoles.Select(s => s.Id).ToList();

            List<Role> roles = new();
            // `Contains` on a `List` is a linear scan, so this match costs about server rows times
            // local rows.
            foreach (var item in fetchRoles.Where(w => !localRolesIds.Contains(w.Id)))
            {
                var newRole = new Role
                {
                    Id = item.Id,
                    Name = item.Name,
                    NormalizedName = item.NormalizedName,
                    Description = item.Description

                };
                roles.Add(newRole);
            }

            await _context.AddRangeAsync(roles);
            // The count is the number of rows written by `SaveChangesAsync`; when every role
            // already exists it is 0, yet the result still reports success.
            var result = await _context.SaveChangesAsync();
            return new SyncResult(true, "انتقال نقشها با موفقیت انجام شد", result, "");
        }
        /// <summary>
        /// Full replacement rather than a merge: every local role claim is deleted and every server
        /// claim is inserted. Claim ids are not copied, so the database assigns new keys.
        /// </summary>
        public async Task<SyncResult> SyncRoleClaims()
        {
            List<SyncRoleClaimView> fetchRoleClaims = await _syncDb.SyncRoleClaimView.ToListAsync();

            // This guard must run before the removal below; without it, an empty server read would
            // delete all local claims and insert nothing.
            if (!fetchRoleClaims.Any()) return new SyncResult(false, "خطا در خواندن سطوح دسترسی سرور",0,"");

            List<RoleClaim> localClaims = await _context.RoleClaims.ToListAsync();

            List<RoleClaim> newClaims = new();
            foreach (var item in fetchRoleClaims)
            {
                var newClaim = new RoleClaim
                {
                    ClaimType = item.ClaimType,
                    ClaimValue = item.ClaimValue,
                    RoleId = item.RoleId

                };
                newClaims.Add(newClaim);
            }
            // The removal and the insert are committed by one `SaveChangesAsync`. The returned
            // count covers both, e.g. 10 local claims replaced by 12 server claims gives 22.
            _context.RemoveRange(localClaims);
            await _context.AddRangeAsync(newClaims);
            var result = await _context.SaveChangesAsync();

            return new SyncResult(true, "به روز رسانی سطوح دسترسی انجام شد", result,"");
        }

        /// <summary>
        /// Works in three phases that share one save at the end. First, server doctors are copied
        /// into the local `ASyncDoctors` staging table, matched by `RegisterationNo`. Next,
        /// `Doctors` rows are created, matched by `NationalCode`, each with a new `User` when no
        /// local user has that national code. Last, the new doctors are given a role.
        /// </summary>
        public async Task<SyncResult> SyncDoctorsFromParent()
        {
            List<SyncDoctorsView> fetchSyncDoctors = await _syncDb.SyncDoctorsView.ToListAsync();

            if (!fetchSyncDoctors.Any())
            {
                return new SyncResult(false, "خطا در خواندن اطلاعات پزشکان سرور", 0, "");

            }
            List<SyncDoctorsView> existSyncDoctor = await _context.ASyncDoctors.ToListAsync();
            List<int> existSyncDoctorIds = existSyncDoctor.Select(s => s.RegisterationNo).ToList();

            List<SyncDoctorsView> asyncDoctors = new();
            foreach (var item in fetchSyncDoctors.Where(w => !existSyncDoctorIds.Contains(w.RegisterationNo)))
            {
                // Builds a fresh instance instead of adding the object loaded from `_syncDb`, so
                // the entity tracked by `_context` is separate from the one the other context
                // read.
                SyncDoctorsView syncDoctor = new()
                {
                   NationalCode=item.NationalCode,
                   BirthDate=item.BirthDate,
                   FirstName=item.FirstName,
                   LastName=item.LastName,
                   FatherName=item.FatherName,
                   DoctorJobId=item.DoctorJobId,
                   BankId=item.BankId,
                   EducationLevel=item.EducationLevel,
                   Gender=item.Gender,
                   PhoneNumber=item.PhoneNumber,
                   RegisterationNo=item.RegisterationNo,
                   UserID=item.UserID

                };
                asyncDoctors.Add(syncDoctor);
            }

            // Only marked as Added here; nothing is written until the `SaveChangesAsync` at the
            // end of the method.
            await _context.AddRangeAsync(asyncDoctors);

            List<Doctors> localDoctors = await _context.Doctors.ToListAsync();
            List<string> localDoctorsNationalCode = localDoctors.Select(s => s.NationalCode).ToList();

            List<User> localUsers = await _context.Users.ToListAsync();
            var localUsersName = localUsers.Select(s => s.NationalCode);

            List<Doctors> newDoctors = new();
            // This filter runs over all server doctors, not only the rows newly staged above. A
            // doctor already in staging but missing from `Doctors` therefore still gets a
            // `Doctors` row.
            foreach (var item in fetchSyncDoctors.Where(w => !localDoctorsNationalCode.Contains(w.NationalCode)))
            {
                var newDoctor = new Doctors
                {

                    LastName = item.LastName,
                    FirstName = item.FirstName,
                    BirthDate = item.BirthDate,
                    NationalCode = item.NationalCode,
                    RegisterationNo = item.RegisterationNo,
                    UserID=item.UserID,
                    DoctorJobId = item.DoctorJobId,
                    BankId = item.BankId,
                    FatherName = item.FatherName,
                    EducationLevel = (Entities.HIS.DoctorsEducationLevels)item.EducationLevel,
                    Gender = (GenderType)item.Gender,
                    PhoneNumber = item.PhoneNumber


                };

                // Searches the full user list once per doctor. When no user has this national
                // code, a `User` is attached through the navigation property, so EF inserts it
                // together with the doctor.
                if (localUsers.FirstOrDefault(w=>w.NationalCode==item.NationalCode)==null)
                {
                    var user = new User
                    {
                        FirstName = item.FirstName,
                        LastName = item.LastName,
                        RegisterationNo = item.RegisterationNo.ToString(),
                        Gender = (GenderType)item.Gender,
                        PhoneNumber = item.PhoneNumber,
                        Email = item.NationalCode + "@email.com",
                        NormalizedEmail = item.NationalCode + "@EMAIL.COM",
                        PasswordHash = "PASSWORD_HASH_PLACEHOLDER",
                        ParentLocationId = 1,
                        Description = "پزشک : " + ((DoctorsEducationLevels)item.EducationLevel).GetEnumDisplayName(),
                        IsActive = true,

                        UserName = item.NationalCode,
                        EducationLevel = EducationLevel.Unknown,
                        MaritalStatus = MaritalStatus.UnDefine,
                    };

                    newDoctor.User = user;

                }

                newDoctors.Add(newDoctor);
            }

            await _context.AddRangeAsync(newDoctors);

            // Picks the first role whose name contains the given text. If no such role exists
            // locally (for example before `SyncRoles` has run), no user roles are added and the
            // doctors are still saved.
            var roles = await _context.Roles.Where(w => w.Name.Contains("پذیرش پزشکان")).FirstOrDefaultAsync();
            if (roles!=null)
            {
                List<UserRole> usersRoles = new();
                foreach (var item in newDoctors)
                {
                    UserRole userRole = new UserRole()
                    {
                        RoleId = roles.Id,
                        UserId = item.UserID,
                    };
                    usersRoles.Add(userRole);
                    
                }
                await _context.AddRangeAsync(usersRoles);

            } 

            // One save commits the staging rows, doctors, users and user roles together. The count
            // is their combined total.
            var result = await _context.SaveChangesAsync();

            return new SyncResult(true, "به روز رسانی اطلاعات پزشکان انجام شد", result, "");
        }


        public async Task<SyncResult> PushDoctorsToParent()
        {
            return new SyncResult(false, "پیاده سازی به درستی انجام نشده است",0 ,"");
        }

        /// <summary>
        /// Builds users from the local `ASyncUsers` staging table, matched by `Id`, copying the
        /// staged id so the local and staged rows share keys. Returns false only when staging is
        /// empty, and true otherwise, even if every user already existed and nothing was added.
        /// </summary>
        public async Task<bool> CreateFromSyncUsers()
        {

            List<User> localUsers = await _context.Users.ToListAsync();
            List<string> localUsersId = localUsers.Select(s => s.Id).ToList();
            List<SyncUsersView> syncUsers = await _context.ASyncUsers.ToListAsync();

            if (!syncUsers.Any()) return false;

            List<User> newUsers = new();
            foreach (SyncUsersView item in syncUsers.Where(w => !localUsersId.Contains(w.Id)))
            {
                var newUser = new User
                {
                    Id = item.Id,
                    UserName = item.UserName,
                    LastName = item.LastName,
                    FirstName = item.FirstName,
                    NationalCode = item.NationalCode,
                    RegisterationNo = item.RegisterationNo,
                    BirthDate = item.BirthDate,
                    FatherName = item.FatherName,
                    Bio = item.Bio,
                    Code = item.Code,
                    Email = item.Email,
                    NormalizedEmail = item.NormalizedEmail,
                    PhoneNumber = item.PhoneNumber,
                    Description = item.Description,
                    EducationLevel = (EducationLevel)item.EducationLevel,
                    Gender = (GenderType)item.Gender,
                    IsFirstLogin = item.IsFirstLogin,
                    ParentLocationId = item.ParentLocationId,
                    MaritalStatus = (MaritalStatus)item.MaritalStatus,
                    PasswordHash = "PASSWORD_HASH_PLACEHOLDER"

                };
                newUsers.Add(newUser);

            }
            await _context.AddRangeAsync(newUsers);
            await _context.SaveChangesAsync();

            return true;
        }
        /// <summary>
        /// Creates only `User` rows, with no `Doctors` rows, from the local `ASyncDoctors` staging
        /// table. The filter compares national codes against `Doctors`, not `Users`, so a staged
        /// doctor missing from `Doctors` gets a new user whether or not a user with that national
        /// code already exists.
        /// </summary>
        public async Task<bool> CreateFromSyncDoctors()
        {
            List<Doctors> localDoctors = await _context.Doctors.ToListAsync();
            List<string> localDoctorId = localDoctors.Select(s => s.NationalCode).ToList();
            List<SyncDoctorsView> syncDoctors = await _context.ASyncDoctors.ToListAsync();

            // An empty staging table returns false before any query result is used; otherwise the
            // method returns true regardless of how many users were added.
            if (!syncDoctors.Any()) return false;

            List<User> newUsers = new();
            foreach (SyncDoctorsView item in syncDoctors.Where(w => !localDoctorId.Contains(w.NationalCode)))
            {
                var newUser = new User
                {
                    UserName = item.NationalCode,
                    LastName = item.LastName,
                    FirstName = item.FirstName,
                    NationalCode = item.NationalCode,
                    RegisterationNo = item.RegisterationNo.ToString() ,
                    BirthDate = item.BirthDate.HasValue?item.BirthDate.GetValueOrDefault():DateTime.Now ,
                    FatherName = item.FatherName,
                    Bio = "Sync From Server",
                    Email = item.NationalCode+ "@hospital.example",
                    NormalizedEmail =(item.NationalCode+ "@hospital.example").ToUpper(),
                    PhoneNumber = item.PhoneNumber,
                    EducationLevel = EducationLevel.Unknown,
                    Gender = (GenderType)item.Gender,
                    IsFirstLogin = false,
                    MaritalStatus = MaritalStatus.UnDefine,
                    PasswordHash = "PASSWORD_HASH_PLACEHOLDER"

                };
                newUsers.Add(newUser);

            }
            await _context.AddRangeAsync(newUsers);
            await _context.SaveChangesAsync();

            return true;
        }

        /// <summary>
        /// Copies every local doctor on each call, with no check against rows already in the temp
        /// table, so calling it twice adds each doctor twice. An empty `Doctors` table is reported
        /// as success with a count of 0.
        /// </summary>
        public async Task<SyncResult> PushDoctors()
        {
            List<Doctors> model = await _context.Doctors.ToListAsync();
            if (!model.Any()) return new SyncResult(true, "موردی برای انتقال وجود ندارد", 0,"");
            List<Entities.SyncData.TempDoctors> tempDoctorsList = new List<Entities.SyncData.TempDoctors>();
            
            foreach (var item in model)
            {
                // Enum fields are stored as integers, and `TraceId` keeps the local doctor `Id` so
                // each temp row can be traced back to its source doctor.
                var tempdoc = new Entities.SyncData.TempDoctors
                {
                    FirstName = item.FirstName,
                    LastName = item.LastName,
                    AccountNo = item.AccountNo,
                    Address = item.Address,
                    BankId = item.BankId,
                    BirthDate = item.BirthDate,
                    Description = item.Description,
                    DoctorFieldId = item.DoctorFieldId,
                    DoctorJobId = item.DoctorJobId,
                    EducationLevel = (int)item.EducationLevel,
                    Email = item.Email,
                    FatherName = item.FatherName,
                    Gender = (int)item.Gender,
                    HomeTel = item.HomeTel,
                    InsertBy = item.InsertBy,
                    InsertDate = item.InsertDate,
                    InsertIpAddress = item.InsertIpAddress,
                    InsertedBy = item.InsertedBy,
                    InsurerPercentage = item.InsurerPercentage,
                    IsActive = item.IsActive,
                    LicenseValidityDate = item.LicenseValidityDate,
                    MatabNo = item.MatabNo,
                    MoeenCode = item.MoeenCode,
                    NationalCode = item.NationalCode,
                    PhoneNumber = item.PhoneNumber,
                    RegisterationNo = item.RegisterationNo,
                    RowVersion = item.RowVersion,
                    SharePercentage = item.SharePercentage,
                    ServerName = "",
                    Sheba = item.Sheba,
                    TafzilCode = item.TafzilCode,
                    TaxPercentage = item.TaxPercentage,
                    TelNo1 = item.TelNo1,
                    TraceId = item.Id,
                    UserID = item.UserID,
                    UpdateBy = item.UpdateBy,
                    UpdateDate = item.UpdateDate,
                    UpdateIpAddress = item.UpdateIpAddress,
                    UpdatedBy = item.UpdatedBy,
                };
                tempDoctorsList.Add(tempdoc);
            }


            // This setting stays on `_syncDb` after the method returns, so any later change
            // tracking through the same context instance will not detect modifications
            // automatically. Entities added below are still tracked as Added.
            _syncDb.ChangeTracker.AutoDetectChangesEnabled = false;
            await _syncDb.AddRangeAsync(tempDoctorsList);
            await _syncDb.SaveChangesAsync();
            // The reported count is the size of the copied list, not the value returned by
            // `SaveChangesAsync`.
            return new SyncResult(true, "انتقال نقشها با موفقیت انجام شد", tempDoctorsList.Count, "");
        }
    }
}
