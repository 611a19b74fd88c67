/*
 * Copies records between two databases: the local one in _context and the server one in _pushData,
 * both built as Entity Framework contexts. Doctors are first pulled from the server and then
 * pushed to it, users and master services go both ways, and admissions are pushed in batches of up
 * to 50. A PushedDateTime value marks a local row as already handled, and BaseTableTraceId on a
 * copied row holds the Id of its source row in the other database. Each sync method loads whole
 * tables into memory and matches rows in C# on a business key: RegisterationNo, UserName or
 * IntegratedCode. HowManyRecordsNotPushed reports, per table, the local rows whose PushedDateTime
 * is still null.
 */
using System.Linq;
using Data;
using Data.Contexts;
using Entities.HIS;
using Entities.IdentityEntities;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Service.Contracts;
using ViewModels.ReportRequiermentsViewModels;
using ViewModels.SyncDbViewmodel;

namespace WebAppHis.Areas.Admin.Controllers;

/// <summary>
/// Admin-area controller whose actions render the push pages and run the sync steps; the sync
/// methods return SyncResult values that SyncDoctors gathers into a single JSON string.
/// </summary>
public class PushDataToServerController : BaseAdminController
{
    /// <summary>
    /// Local database. Pushes read their source rows from it, pulls write into it, and its rows get
    /// PushedDateTime stamped once they are sent.
    /// </summary>
    private readonly PortalDbContext _context;
    /// <summary>
    /// Server database. It exposes the same entity sets as the local context (Doctors, Users,
    /// MasterServices, Admissions) and is the target of every push.
    /// </summary>
    private readonly PushDataContext _pushData;
    /// <summary>
    /// Used only in the catch block of PushAdmission; every other method lets its exceptions reach
    /// the caller.
    /// </summary>
    private readonly ILogger<PushDataToServerController> _logger;

    /// <summary>
    /// The same PortalDbContext instance goes to the base class and to _context, so changes tracked
    /// here and in the base class share one unit of work.
    /// </summary>
    public PushDataToServerController(IApplicationUserManager userManager, PortalDbContext context,
        PushDataContext pushData, ILogger<PushDataToServerController> logger) : base(userManager, context)
    {
        _context = context;
        _pushData = pushData;
        _logger = logger;
    }

    /// <summary>
    /// Builds the table settings for the shared IndexPublic1 view from the current route, so the
    /// view's links point back to this area and controller.
    /// </summary>
    public IActionResult Index()
    {
        // A route value that is absent gives null through the ?. operator rather than an
        // exception, and that null is passed on as it is.
        var areaName = this.ControllerContext.RouteData.Values["area"]?.ToString();
        var actionName = this.ControllerContext.RouteData.Values["action"]?.ToString();
        var controllerName = this.ControllerContext.RouteData.Values["controller"]?.ToString();

        // The third argument is a fixed Persian page title; the remaining arguments are passed as
        // literals.
        ViewBag.TableFieldsViewModel =
            new TableFieldsViewModel(areaName, controllerName, "ارسال داده ها به سرور", 0, "", "", "_Table", "");

        return View("IndexPublic1");
    }

    /// <summary>
    /// Renders the view of the same name with no model.
    /// </summary>
    public IActionResult PushDataToServerDb()
    {
        return View();
    }

    /// <summary>
    /// A valid model is sent to the confirmation view unchanged. An invalid one redirects to Index,
    /// so its validation errors are not shown.
    /// </summary>
    public IActionResult PushToServerDbConfirm(PushToServerDb vm)
    {
        if (ModelState.IsValid) return View("PushToServerDbConfirm", vm);

        return RedirectToAction("Index");
    }

    /// <summary>
    /// Runs the doctor pull and then the doctor push, one after the other on the same contexts, and
    /// returns both outcomes joined into one JSON string.
    /// </summary>
    public async Task<IActionResult> SyncDoctors(string clientName)
    {
        List<SyncResult> listResult = new List<SyncResult>();


        // The pull has to run first. Doctors it copies locally already exist on the server, so
        // PushDoctor1 finds their RegisterationNo there and does not send them back.
        var sync = await SyncDoctor1(clientName);

        listResult.Add(sync);

        var push = await PushDoctor1(clientName);

        listResult.Add(push);

        // Each result adds its message, count and flag with no separator before the next result.
        // With counts 3 and 2 the string becomes " Sync doctors complete ....  3 TrueSync Doctors
        // down  2 True".
        var strResult = " ";
        foreach (var syncResult in listResult)
            strResult = strResult + syncResult.Message +
                        " " + syncResult.CountRecords + " " + syncResult.IsSuccess;


        return Json(strResult);
    }

    /// <summary>
    /// Pull step. Each server doctor whose RegisterationNo has no local match is copied into the
    /// local database, and linked to an existing local user or given a new one. It returns the
    /// number of doctors inserted.
    /// </summary>
    public async Task<SyncResult> SyncDoctor1(string clientName)
    {
        var local = await _context.Doctors.ToListAsync();

        var localRegNo = local.Select(s => s.RegisterationNo).ToList();

        // User is included because a doctor copied without a local user has its new User built
        // from the server doctor's user fields.
        var server = await _pushData.Doctors
            .Include(doctors => doctors.User)
            .ToListAsync();

        // All local users are loaded once and then searched in memory for each server doctor.
        var localUser = await _context.Users.ToListAsync();

        var insertToLocal = new List<Doctors>();

        foreach (var item in server)
        {
            // The match uses the local list loaded before the loop. Two server doctors that share
            // a RegisterationNo missing locally are therefore both copied.
            if (local.FirstOrDefault(w => w.RegisterationNo == item.RegisterationNo) == null)
            {
                // The copy takes ClientName from the parameter and PushedDateTime from now, so it
                // is not counted as unpushed, and its BaseTableTraceId from the server row's Id.
                var newDoctor = new Doctors()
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
                    EducationLevel = item.EducationLevel,
                    Email = item.Email,
                    FatherName = item.FatherName,
                    Gender = item.Gender,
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
                    SharePercentage = item.SharePercentage,
                    Sheba = item.Sheba,
                    TafzilCode = item.TafzilCode,
                    TaxPercentage = item.TaxPercentage,
                    TelNo1 = item.TelNo1,
                    UpdateBy = item.UpdateBy,
                    UpdateDate = item.UpdateDate,
                    UpdateIpAddress = item.UpdateIpAddress,
                    UpdatedBy = item.UpdatedBy,
                    ClientName = clientName,
                    PushedDateTime = DateTime.Now,
                    BaseTableTraceId = item.Id
                };

                // The lookup uses the doctor's NationalCode against the users' NationalCode. With
                // no local match, a new User gets the server UserID as its Id, so the user has the
                // same key on both sides. Its UserName is the national code and its Bio a fixed
                // Persian text. Otherwise the doctor points at the Id of the first local user
                // found.
                if (localUser.FirstOrDefault(f => f.NationalCode == item.NationalCode) == null)
                    newDoctor.User = new User()
                    {
                        Id = item.UserID,
                        FatherName = item.User.FatherName,
                        FirstName = item.User.FirstName,
                        LastName = item.User.LastName,
                        RegisterationNo = item.RegisterationNo.ToString(),

                        Bio = " پزشکان مجموعه ها ",
                        BirthDate = item.User.BirthDate,
                        BirthPlace = item.User.BirthPlace,
                        Code = item.User.Code,
                        NationalCode = item.User.NationalCode,
                        UserName = item.User.NationalCode,
                        AssistType = item.User.AssistType,
                        Description = item.User.Description,
                        EducationLevel = item.User.EducationLevel,
                        Email = item.User.Email,
                        NormalizedEmail = item.User.NormalizedEmail,
                        NormalizedUserName = item.User.NormalizedUserName,
                        Gender = item.User.Gender,
                        HomeTel = item.User.HomeTel,
                        TelNo1 = item.User.TelNo1,
                        RegisterDateTime = item.User.RegisterDateTime,
                        PhoneNumber = item.User.PhoneNumber,
                        IsActive = item.User.IsActive,
                        IsFirstLogin = item.User.IsFirstLogin,
                        PasswordHash = item.User.PasswordHash,
                        MaritalStatus = item.User.MaritalStatus,
                        Image = item.User.Image,
                        MarriageDate = item.User.MarriageDate,
                        PushedDateTime = DateTime.Now,
                    };
                else
                    newDoctor.UserID = localUser.FirstOrDefault(f => f.NationalCode == item.NationalCode)?.Id;
                insertToLocal.Add(newDoctor);
            }
        }

        // All new doctors, and any new users attached through their User property, are added in
        // one call and written by one save.
        await _context.AddRangeAsync(insertToLocal);

        // Every save in this controller uses this context method, except the one in SyncDoctors_,
        // which calls SaveChangesAsync.
        await _context.SaveChangesWithoutChangeAuditFiledAsync();

        // The count is the number of doctors inserted locally, and it does not include the users
        // created with them.
        return new SyncResult(true, "Sync doctors complete .... ", insertToLocal.Count);
    }

    /// <summary>
    /// Pushes local doctors missing on the server, matched by RegisterationNo. A doctor whose
    /// national code has no server user takes a copy of its local user, with the same Id;
    /// otherwise it is linked to that server user. The local doctors sent are marked pushed.
    /// </summary>
    public async Task<SyncResult> PushDoctor1(string clientName)
    {
        // User is included because a doctor sent without a server user carries a copy of its local
        // user.
        var local = await _context.Doctors.Include(i => i.User).ToListAsync();

        // Only the RegisterationNo of these rows is used, so their users are not loaded.
        var server = await _pushData.Doctors.ToListAsync();

        // Despite the name, this list comes from the server context. The national-code check below
        // therefore asks whether the server already has the user.
        var localUser = await _pushData.Users.ToListAsync();


        var insertToLocal = new List<Doctors>();

        foreach (var item in local)
        {
            // Doctors that SyncDoctor1 has just pulled are present on the server under the same
            // RegisterationNo, so they are skipped here.
            if (server.FirstOrDefault(w => w.RegisterationNo == item.RegisterationNo) == null)
            {
                // Here BaseTableTraceId is the local doctor's Id, so the server row points back to
                // the row it was copied from.
                var newDoctor = new Doctors()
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
                    EducationLevel = item.EducationLevel,
                    Email = item.Email,
                    FatherName = item.FatherName,
                    Gender = item.Gender,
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
                    SharePercentage = item.SharePercentage,
                    Sheba = item.Sheba,
                    TafzilCode = item.TafzilCode,
                    TaxPercentage = item.TaxPercentage,
                    TelNo1 = item.TelNo1,
                    UpdateBy = item.UpdateBy,
                    UpdateDate = item.UpdateDate,
                    UpdateIpAddress = item.UpdateIpAddress,
                    UpdatedBy = item.UpdatedBy,
                    ClientName = clientName,
                    PushedDateTime = DateTime.Now,
                    BaseTableTraceId = item.Id
                };

                // Unlike the pull, this copy keeps the local user's own UserName instead of using
                // the national code, and takes the local UserID as its Id.
                if (localUser.FirstOrDefault(f => f.NationalCode == item.NationalCode) == null)
                    newDoctor.User = new User()
                    {
                        Id = item.UserID,
                        FatherName = item.User.FatherName,
                        FirstName = item.User.FirstName,
                        LastName = item.User.LastName,
                        RegisterationNo = item.RegisterationNo.ToString(),

                        Bio = " پزشکان مجموعه ها ",
                        BirthDate = item.User.BirthDate,
                        BirthPlace = item.User.BirthPlace,
                        Code = item.User.Code,
                        NationalCode = item.User.NationalCode,
                        UserName = item.User.UserName,
                        AssistType = item.User.AssistType,
                        Description = item.User.Description,
                        EducationLevel = item.User.EducationLevel,
                        Email = item.User.Email,
                        NormalizedEmail = item.User.NormalizedEmail,
                        NormalizedUserName = item.User.NormalizedUserName,
                        Gender = item.User.Gender,
                        HomeTel = item.User.HomeTel,
                        TelNo1 = item.User.TelNo1,
                        RegisterDateTime = item.User.RegisterDateTime,
                        PhoneNumber = item.User.PhoneNumber,
                        IsActive = item.User.IsActive,
                        IsFirstLogin = item.User.IsFirstLogin,
                        PasswordHash = item.User.PasswordHash,
                        MaritalStatus = item.User.MaritalStatus,
                        Image = item.User.Image,
                        MarriageDate = item.User.MarriageDate,
                        PushedDateTime = DateTime.Now,
                    };
                else
                    newDoctor.UserID = localUser.FirstOrDefault(f => f.NationalCode == item.NationalCode)?.Id;

                insertToLocal.Add(newDoctor);
                // The stamp changes a local entity that _context tracks. It is written only by the
                // local save at the end, after the server save.
                item.PushedDateTime = DateTime.Now;
            }
        }

        // The server rows are added and saved before the local stamps are saved. If the server
        // save throws, the local PushedDateTime values are never stored.
        await _pushData.AddRangeAsync(insertToLocal);

        await _pushData.SaveChangesWithoutChangeAuditFiledAsync();

        await _context.SaveChangesWithoutChangeAuditFiledAsync();

        // The count is the number of doctors sent to the server.
        return new SyncResult(true, "Sync Doctors down ", insertToLocal.Count);
    }


    /// <summary>
    /// Alternative doctor pull that works only from local doctors whose PushedDateTime is null, and
    /// copies each server doctor whose RegisterationNo is missing among them.
    /// </summary>
    public async Task<SyncResult> SyncDoctors_(string clientName)
    {
        // Only unpushed local doctors are loaded, so a server doctor whose number matches an
        // already pushed local doctor does not count as present.
        var localDoctors = await _context.Doctors
            .Include(i => i.User)
            .Where(w => w.PushedDateTime == null)
            .ToListAsync();

        // With no pending local doctor, the method returns before reading the server.
        if (localDoctors.Any() == false)
            return new SyncResult(false, "Local doctors are not valid or synced .... ");

        var localDoctorsRegNo = localDoctors
            .Select(s => s.RegisterationNo)
            .ToList();

        var serverDoctors = await _pushData.Doctors
            .Include(doctors => doctors.User)
            .ToListAsync();

        // An empty server table also ends the call before anything is written.
        if (serverDoctors.Any() == false)
            return new SyncResult(false, "Base doctors are not valid .... ");

        // Keeps one RegisterationNo per NationalCode, the first met. Server rows (R1, N1), (R2,
        // N1), (R3, N2) give [R1, R3], so a doctor numbered R2 counts as absent from the server.
        var serverDoctorRegNo = serverDoctors
            .Select(s => new { s.RegisterationNo, s.NationalCode })
            .DistinctBy(d => d.NationalCode)
            .Select(s => s.RegisterationNo)
            .ToList();

        // Only Id and NationalCode are projected, so the user lookups below load no other columns.
        var localUsers = await _context.Users
            .Select(s => new { UserId = s.Id, s.NationalCode })
            .ToListAsync();

        var localUsersNationalCode = localUsers
            .Select(s => s.NationalCode)
            .ToList();

        var serverUsers = await _pushData.Users
            .Select(s => new { UserId = s.Id, s.NationalCode })
            .ToListAsync();

        var serverUsersNationalCode = serverUsers
            .Select(s => s.NationalCode)
            .ToList();

        var newToServer = localDoctors
            .Where(w => serverDoctorRegNo.Contains(w.RegisterationNo) == false && w.UserID != null)
            .ToList();


        var insertToLocal = new List<Doctors>();

        // Each server doctor missing among the pending local numbers is copied, with a nested new
        // User holding the server user's fields.
        foreach (var item in serverDoctors
                     .Where(w => localDoctorsRegNo.Contains(w.RegisterationNo) == false))
        {
            // The nested User carries PupDateTime and ClientName; the doctor gets the server Id as
            // its BaseTableTraceId and is stamped as pushed.
            var newDoctor = new Doctors()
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
                EducationLevel = item.EducationLevel,
                Email = item.Email,
                FatherName = item.FatherName,
                Gender = item.Gender,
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
                SharePercentage = item.SharePercentage,
                Sheba = item.Sheba,
                TafzilCode = item.TafzilCode,
                TaxPercentage = item.TaxPercentage,
                TelNo1 = item.TelNo1,
                UpdateBy = item.UpdateBy,
                UpdateDate = item.UpdateDate,
                UpdateIpAddress = item.UpdateIpAddress,
                UpdatedBy = item.UpdatedBy,
                ClientName = clientName,
                PushedDateTime = DateTime.Now,
                BaseTableTraceId = item.Id,
                User = new User
                {
                    FatherName = item.User.FatherName,
                    FirstName = item.User.FirstName,
                    LastName = item.User.LastName,
                    Bio = " پزشکان مجموعه ها ",
                    BirthDate = item.User.BirthDate,
                    BirthPlace = item.User.BirthPlace,
                    Code = item.User.Code,
                    NationalCode = item.User.NationalCode,
                    UserName = item.NationalCode,
                    AssistType = item.User.AssistType,
                    Description = item.User.Description,
                    EducationLevel = item.User.EducationLevel,
                    Email = item.User.Email,
                    NormalizedEmail = item.User.NormalizedEmail,
                    NormalizedUserName = item.User.NormalizedUserName,
                    Gender = item.User.Gender,
                    HomeTel = item.User.HomeTel,
                    TelNo1 = item.User.TelNo1,
                    RegisterDateTime = item.User.RegisterDateTime,
                    PhoneNumber = item.User.PhoneNumber,
                    IsActive = item.User.IsActive,
                    IsFirstLogin = item.User.IsFirstLogin,
                    PasswordHash = item.User.PasswordHash,
                    MaritalStatus = item.User.MaritalStatus,
                    Image = item.User.Image,
                    MarriageDate = item.User.MarriageDate,
                    PupDateTime = DateTime.Now,
                    ClientName = clientName
                }
            };

            if (serverUsers.FirstOrDefault(f => localUsersNationalCode.Contains(item.NationalCode) == false) == null)
                newDoctor.User = new User
                {
                    Id = item.UserID,
                    FatherName = item.User.FatherName,
                    FirstName = item.User.FirstName,
                    LastName = item.User.LastName,
                    RegisterationNo = item.RegisterationNo.ToString(),

                    Bio = " پزشکان مجموعه ها ",
                    BirthDate = item.User.BirthDate,
                    BirthPlace = item.User.BirthPlace,
                    Code = item.User.Code,
                    NationalCode = item.User.NationalCode,
                    UserName = item.User.NationalCode,
                    AssistType = item.User.AssistType,
                    Description = item.User.Description,
                    EducationLevel = item.User.EducationLevel,
                    Email = item.User.Email,
                    NormalizedEmail = item.User.NormalizedEmail,
                    NormalizedUserName = item.User.NormalizedUserName,
                    Gender = item.User.Gender,
                    HomeTel = item.User.HomeTel,
                    TelNo1 = item.User.TelNo1,
                    RegisterDateTime = item.User.RegisterDateTime,
                    PhoneNumber = item.User.PhoneNumber,
                    IsActive = item.User.IsActive,
                    IsFirstLogin = item.User.IsFirstLogin,
                    PasswordHash = item.User.PasswordHash,
                    MaritalStatus = item.User.MaritalStatus,
                    Image = item.User.Image,
                    MarriageDate = item.User.MarriageDate,
                    PupDateTime = DateTime.Now
                };
            else
                newDoctor.UserID = localUsers.FirstOrDefault(f => f.NationalCode == newDoctor.NationalCode)?.UserId;

            insertToLocal.Add(newDoctor);
        }


        // The new doctors, and any users attached to them, are saved before the trace ids are
        // refreshed.
        await _context.AddRangeAsync(insertToLocal);

        await _context.SaveChangesWithoutChangeAuditFiledAsync();

        // All local doctors are reloaded, including the rows just inserted, so that each one's
        // BaseTableTraceId can be reset from the server list by RegisterationNo.
        var local = await _context
            .Doctors
            .ToListAsync();

        foreach (var item in local)
        {
            item.BaseTableTraceId = serverDoctors.FirstOrDefault(f => f.RegisterationNo == item.RegisterationNo).Id;
        }

        // UpdateRange marks every loaded doctor as modified, so the save writes all of their
        // columns, not just the trace id.
        _context.UpdateRange(local);

        var users = await _context.Users.ToListAsync();

        await _context.SaveChangesAsync();

        return new SyncResult(false, "Base & server doctors are not valid .... ");
    }

    /// <summary>
    /// Alternative doctor push: local doctors still unpushed, with a user and with no server match
    /// on the deduplicated RegisterationNo list, are copied to the server.
    /// </summary>
    public async Task<SyncResult> PushDoctors_(string clientName)
    {
        var localDoctors = await _context.Doctors
            .Include(i => i.User)
            .Where(w => w.PushedDateTime == null)
            .ToListAsync();

        var serverDoctors = await _pushData.Doctors
            .Include(doctors => doctors.User)
            .ToListAsync();

        // The method returns early only when both sides are empty; one empty side alone lets it
        // continue.
        if (localDoctors.Any() == false && serverDoctors.Any() == false)
            return new SyncResult(false, "Base & server doctors are not valid .... ");

        // Same deduplication as in SyncDoctors_: one RegisterationNo kept per NationalCode.
        var serverDoctorRegNo = serverDoctors
            .Select(s => new { s.RegisterationNo, s.NationalCode })
            .DistinctBy(d => d.NationalCode)
            .Select(s => s.RegisterationNo)
            .ToList();

        // Local users are projected to Id and NationalCode, which is all the matching below reads.
        var localUsers = await _context.Users
            .Select(s => new { UserId = s.Id, s.NationalCode })
            .ToListAsync();

        var localUsersNationalCode = localUsers
            .Select(s => s.NationalCode)
            .ToList();

        // Server users are projected the same way; the else branch below takes the UserId from
        // this list.
        var serverUsers = await _pushData.Users
            .Select(s => new { UserId = s.Id, s.NationalCode })
            .ToListAsync();

        var serverUsersNationalCode = serverUsers
            .Select(s => s.NationalCode)
            .ToList();

        var newToServer = localDoctors
            .Where(w => serverDoctorRegNo.Contains(w.RegisterationNo) == false && w.UserID != null)
            .ToList();


        var insertToServer = new List<Doctors>();

        // Doctors without a UserID are left out, because the copy below reads fields from
        // item.User.
        foreach (var item in localDoctors
                     .Where(w => serverDoctorRegNo.Contains(w.RegisterationNo) == false && w.UserID != null))
        {
            // The server copy takes NationalCode from the doctor's user rather than from the
            // doctor, and it sets no BaseTableTraceId.
            var newDoctor = new Doctors()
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
                EducationLevel = item.EducationLevel,
                Email = item.Email,
                FatherName = item.FatherName,
                Gender = item.Gender,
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
                NationalCode = item.User.NationalCode,
                PhoneNumber = item.PhoneNumber,
                RegisterationNo = item.RegisterationNo,
                SharePercentage = item.SharePercentage,
                Sheba = item.Sheba,
                TafzilCode = item.TafzilCode,
                TaxPercentage = item.TaxPercentage,
                TelNo1 = item.TelNo1,
                UpdateBy = item.UpdateBy,
                UpdateDate = item.UpdateDate,
                UpdateIpAddress = item.UpdateIpAddress,
                UpdatedBy = item.UpdatedBy,
                ClientName = clientName,
                PushedDateTime = DateTime.Now
            };

            if (localUsersNationalCode.FirstOrDefault(f => serverUsersNationalCode.Contains(item.NationalCode) == false) == null)
                newDoctor.User = new User
                {
                    Id = item.UserID,
                    FatherName = item.User.FatherName,
                    FirstName = item.User.FirstName,
                    LastName = item.User.LastName,
                    RegisterationNo = item.RegisterationNo.ToString(),

                    Bio = " پزشکان مجموعه ها ",
                    BirthDate = item.User.BirthDate,
                    BirthPlace = item.User.BirthPlace,
                    Code = item.User.Code,
                    NationalCode = item.User.NationalCode,
                    UserName = item.User.NationalCode,
                    AssistType = item.User.AssistType,
                    Description = item.User.Description,
                    EducationLevel = item.User.EducationLevel,
                    Email = item.User.Email,
                    NormalizedEmail = item.User.NormalizedEmail,
                    NormalizedUserName = item.User.NormalizedUserName,
                    Gender = item.User.Gender,
                    HomeTel = item.User.HomeTel,
                    TelNo1 = item.User.TelNo1,
                    RegisterDateTime = item.User.RegisterDateTime,
                    PhoneNumber = item.User.PhoneNumber,
                    IsActive = item.User.IsActive,
                    IsFirstLogin = item.User.IsFirstLogin,
                    PasswordHash = item.User.PasswordHash,
                    MaritalStatus = item.User.MaritalStatus,
                    Image = item.User.Image,
                    MarriageDate = item.User.MarriageDate,
                    PupDateTime = DateTime.Now,
                    ClientName = clientName
                };
            else
                newDoctor.UserID = serverUsers.FirstOrDefault(f => f.NationalCode == newDoctor.NationalCode)?.UserId;

            insertToServer.Add(newDoctor);
        }


        // Local doctors are not stamped here, so they stay counted by HowManyRecordsNotPushed and
        // are picked up again by the next call.
        await _pushData.AddRangeAsync(insertToServer);

        await _pushData.SaveChangesWithoutChangeAuditFiledAsync();

        return new SyncResult(true, "Sync Doctors down ", insertToServer.Count);
    }

    /// <summary>
    /// Two-way user sync matched on UserName. Pending local users are pushed, server users unknown
    /// locally are pulled, and the pending local rows are then stamped from the server list. The
    /// clientName parameter is not read; ClientName is copied from each row.
    /// </summary>
    public async Task<SyncResult> SyncUser(string clientName)
    {
        // A local user is pending if it lacks either the server link (BaseTableTraceId) or the
        // pushed stamp.
        var localUsers = await _context.Users
            .Where(w => w.BaseTableTraceId == null || w.PushedDateTime == null)
            .ToListAsync();

        // With no pending local user the method returns at once, so server users are not pulled on
        // that call either.
        if (localUsers.Any() == false)
            return new SyncResult(false, "Local users are not valid or synced true .... ");
        // Despite the name, this holds the UserName values of all local users, which is the key
        // used for matching in both directions.
        var localUsersNationalCode = await _context.Users.Select(s => s.UserName).ToListAsync();

        // The whole server user table is loaded into memory, and UserName is the only field
        // compared.
        var serverUsers =
            await _pushData.Users.ToListAsync();


        var serverUserNationalCode =
            serverUsers.Select(s => s.UserName).ToList();

        var temp = localUsers.Where(w => serverUserNationalCode.Contains(w.UserName) == false).ToList();

        var newToServer = new List<User>();

        // Only pending local users whose UserName is missing on the server are sent.
        foreach (var item in localUsers
                     .Where(w => serverUserNationalCode.Contains(w.UserName) == false))
        {
            // No Id is set on the copy, so the server store assigns it. BaseTableTraceId holds the
            // local Id.
            var newUser = new User()
            {
                FirstName = item.FirstName,
                LastName = item.LastName,
                Address = item.Address,
                BirthDate = item.BirthDate,
                Description = item.Description,
                EducationLevel = item.EducationLevel,
                Email = item.Email,
                FatherName = item.FatherName,
                Gender = item.Gender,
                HomeTel = item.HomeTel,
                IsActive = item.IsActive,
                NationalCode = item.NationalCode,
                PhoneNumber = item.PhoneNumber,
                RegisterationNo = item.RegisterationNo,
                TelNo1 = item.TelNo1,
                Bio = item.Bio,
                AssistType = item.AssistType,
                Code = item.Code,
                BirthPlace = item.BirthPlace,
                Image = item.Image,
                IsFirstLogin = item.IsFirstLogin,
                IsResetPasswordByAdmin = item.IsResetPasswordByAdmin,
                MaritalStatus = item.MaritalStatus,
                MarriageDate = item.MarriageDate,
                NormalizedEmail = item.NormalizedEmail,
                NormalizedUserName = item.NormalizedUserName,
                RegisterDateTime = item.RegisterDateTime,
                UserName = item.UserName,
                ClientName = item.ClientName,
                BaseTableTraceId = item.Id
            };
            newToServer.Add(newUser);
        }


        // New server users are saved before the reload below, so their assigned Ids can be read
        // back.
        await _pushData.AddRangeAsync(newToServer);

        await _pushData.SaveChangesWithoutChangeAuditFiledAsync();

        // Reloading brings in the rows just created, so the stamping loop can give pushed users
        // their new server Ids.
        serverUsers =
            await _pushData.Users.ToListAsync();

        // The pending local users are reloaded as new tracked entities, and these are the objects
        // the stamping loop changes.
        localUsers = await _context.Users
            .Where(w => w.BaseTableTraceId == null || w.PushedDateTime == null)
            .ToListAsync();

        var temp1 = serverUsers.Where(w => localUsersNationalCode.Contains(w.UserName)).ToList();

        var newToLocal = new List<User>();

        // This compares against all local names captured before the push. Server rows that were
        // just created from local users, or pulled before, are therefore excluded, and are not
        // copied back as duplicates.
        foreach (var item in serverUsers
                     .Where(w => localUsersNationalCode.Contains(w.UserName) == false))
        {
            // A pulled user keeps the server Id, so its key is the same in both databases, and it
            // is stamped pushed at once.
            var newUser = new User
            {
                Id = item.Id,
                FirstName = item.FirstName,
                LastName = item.LastName,
                Address = item.Address,
                BirthDate = item.BirthDate,
                Description = item.Description,
                EducationLevel = item.EducationLevel,
                Email = item.Email,
                FatherName = item.FatherName,
                Gender = item.Gender,
                HomeTel = item.HomeTel,
                IsActive = item.IsActive,
                NationalCode = item.NationalCode,
                PhoneNumber = item.PhoneNumber,
                RegisterationNo = item.RegisterationNo,
                TelNo1 = item.TelNo1,
                Bio = item.Bio,
                AssistType = item.AssistType,
                Code = item.Code,
                BirthPlace = item.BirthPlace,
                Image = item.Image,
                IsFirstLogin = item.IsFirstLogin,
                IsResetPasswordByAdmin = item.IsResetPasswordByAdmin,
                MaritalStatus = item.MaritalStatus,
                MarriageDate = item.MarriageDate,
                NormalizedEmail = item.NormalizedEmail,
                NormalizedUserName = item.NormalizedUserName,
                RegisterDateTime = item.RegisterDateTime,
                UserName = item.UserName,
                ClientName = item.ClientName,
                PushedDateTime = DateTime.Now
            };

            newToLocal.Add(newUser);
        }


        // Pulled users are saved before stamping. They are not in the reloaded pending list, so
        // the loop below does not touch them.
        await _context.AddRangeAsync(newToLocal);

        await _context.SaveChangesWithoutChangeAuditFiledAsync();


        // A server user that matches a pending local user with no BaseTableTraceId stamps only the
        // first local user with that UserName: it gets the server Id, PupDateTime and
        // PushedDateTime, since its row is on the server. When a server user has no such match,
        // every loaded local user still lacking PushedDateTime has it set.
        foreach (var item in serverUsers)
        {
            if (localUsers.FirstOrDefault(w => w.UserName == item.UserName && w.BaseTableTraceId == null) != null)
            {
                localUsers.FirstOrDefault(f => f.UserName == item.UserName).BaseTableTraceId = item.Id;
                localUsers.FirstOrDefault(f => f.UserName == item.UserName).PupDateTime = DateTime.Now;
                localUsers.FirstOrDefault(f => f.UserName == item.UserName).PushedDateTime = DateTime.Now;
            }
            else
                foreach (var user in localUsers.Where(w => w.PushedDateTime == null))
                {
                    user.PushedDateTime = DateTime.Now;
                }
        }

        // UpdateRange marks every reloaded pending user as modified, so the save writes all of
        // their columns.
        _context.UpdateRange(localUsers);

        await _context.SaveChangesWithoutChangeAuditFiledAsync();


        // The count is the number of pending local users loaded after the push, not the number of
        // rows copied in either direction.
        return new SyncResult(false, "Sync User data  .... ", localUsers.Count);
    }

    /// <summary>
    /// Two-way service sync keyed on IntegratedCode. It follows the same steps as SyncUser, but the
    /// server list is not reloaded after the push. It returns early when no local service is
    /// pending. The services sent are marked pushed.
    /// </summary>
    public async Task<SyncResult> SyncMasterService(string clientName)
    {
        // Pending services are those with no PushedDateTime, whatever their BaseTableTraceId or
        // PupDateTime.
        var localMasterServices = await _context.MasterServices
            .Where(w => w.PushedDateTime == null)
            .ToListAsync();


        if (localMasterServices.Any() == false)
            return new SyncResult(false, "Local Services are not valid or synced true .... ");

        // Codes of all local services, pushed or not, used to decide which server services are new
        // locally.
        var localMasterServicesIntegratedCode = await _context.MasterServices
            .Select(s => s.IntegratedCode).ToListAsync();

        var serverMasterServices =
            await _pushData.MasterServices.ToListAsync();


        // Despite the name, this list holds the server services' IntegratedCode values.
        var serverUserIntegratedCode =
            serverMasterServices.Select(s => s.IntegratedCode).ToList();

        var temp = localMasterServices
            .Where(w => serverUserIntegratedCode.Contains(w.IntegratedCode) == false).ToList();

        var newToServer = new List<MasterService>();

        // A pending service whose IntegratedCode already exists on the server is not sent and is
        // not stamped pushed, so it stays pending.
        foreach (var item in localMasterServices
                     .Where(w => serverUserIntegratedCode.Contains(w.IntegratedCode) == false))
        {
            // The copy takes ClientName from the parameter and BaseTableTraceId from the local Id;
            // no Id is set, so the server assigns one.
            var newUser = new MasterService()
            {
                AbstractName = item.AbstractName,
                BehdashtCode = item.BehdashtCode,
                ActionName = item.AbstractName,
                BmiServiceCode = item.BmiServiceCode,
                DeleteBy = item.DeleteBy,
                DeleteDate = item.DeleteDate,
                Description = item.Description,
                DisplayServiceName = item.DisplayServiceName,
                DrugForm = item.DrugForm,
                GenericCode = item.GenericCode,
                GroupCategoryId = item.GroupCategoryId,
                InsertBy = item.InsertBy,
                InsertDate = item.InsertDate,
                InsertIpAddress = item.InsertIpAddress,
                InsertedBy = item.InsertedBy,
                IranCode = item.IranCode,
                IsActive = item.IsActive,
                IsGlobal = item.IsGlobal,
                IsDrug = item.IsDrug,
                LatinName = item.LatinName,
                IsOpRole = item.IsOpRole,
                LoincCode = item.LoincCode,
                NationalCode = item.NationalCode,
                RasaServiceCode = item.RasaServiceCode,
                ServiceName = item.ServiceName,
                SubCategoryId = item.SubCategoryId,
                TitakCode = item.TitakCode,
                UpdateBy = item.UpdateBy,
                UpdateDate = item.UpdateDate,
                UpdateIpAddress = item.UpdateIpAddress,
                UserCode = item.UserCode,
                UpdatedBy = item.UpdatedBy,
                PersianName = item.PersianName,
                IntegratedCode = item.IntegratedCode,
                ClientName = clientName,
                PushedDateTime = DateTime.Now,
                BaseTableTraceId = item.Id
            };
            newToServer.Add(newUser);
            // The stamp is made on the tracked local entity and is stored by the final local save.
            item.PushedDateTime = DateTime.Now;
        }

        // Server rows are saved before any local change is written, so a failed server save leaves
        // the local stamps unstored.
        await _pushData.AddRangeAsync(newToServer);

        await _pushData.SaveChangesWithoutChangeAuditFiledAsync();

        var newToLocal = new List<MasterService>();

        // This compares against the codes of all local services, pushed or pulled before.
        foreach (var item in serverMasterServices
                     .Where(w => localMasterServicesIntegratedCode.Contains(w.IntegratedCode) == false))
        {
            // A pulled service keeps the server Id as its BaseTableTraceId and is stamped pushed,
            // so it never becomes pending locally.
            var newEntity = new MasterService()
            {
                AbstractName = item.AbstractName,
                BehdashtCode = item.BehdashtCode,
                ActionName = item.AbstractName,
                BmiServiceCode = item.BmiServiceCode,
                DeleteBy = item.DeleteBy,
                DeleteDate = item.DeleteDate,
                Description = item.Description,
                DisplayServiceName = item.DisplayServiceName,
                DrugForm = item.DrugForm,
                GenericCode = item.GenericCode,
                GroupCategoryId = item.GroupCategoryId,
                InsertBy = item.InsertBy,
                InsertDate = item.InsertDate,
                InsertIpAddress = item.InsertIpAddress,
                InsertedBy = item.InsertedBy,
                IranCode = item.IranCode,
                IsActive = item.IsActive,
                IsGlobal = item.IsGlobal,
                IsDrug = item.IsDrug,
                LatinName = item.LatinName,
                IsOpRole = item.IsOpRole,
                LoincCode = item.LoincCode,
                NationalCode = item.NationalCode,
                RasaServiceCode = item.RasaServiceCode,
                ServiceName = item.ServiceName,
                SubCategoryId = item.SubCategoryId,
                TitakCode = item.TitakCode,
                UpdateBy = item.UpdateBy,
                UpdateDate = item.UpdateDate,
                UpdateIpAddress = item.UpdateIpAddress,
                UserCode = item.UserCode,
                UpdatedBy = item.UpdatedBy,
                PersianName = item.PersianName,
                IntegratedCode = item.IntegratedCode,
                ClientName = clientName,
                BaseTableTraceId = item.Id,
                PushedDateTime = DateTime.Now
            };

            newToLocal.Add(newEntity);
        }


        await _context.AddRangeAsync(newToLocal);

        await _context.SaveChangesWithoutChangeAuditFiledAsync();


        // The server list holds only the rows loaded at the start. A pending service with code 5
        // that met an existing server row with Id 7 gets BaseTableTraceId 7 and a PupDateTime,
        // while its PushedDateTime stays null.
        foreach (var item in serverMasterServices)
        {
            if (localMasterServices.FirstOrDefault(w => w.IntegratedCode == item.IntegratedCode && w.PupDateTime == null) != null)
            {
                localMasterServices.FirstOrDefault(f => f.IntegratedCode == item.IntegratedCode).BaseTableTraceId
                    = item.Id;
                localMasterServices.FirstOrDefault(f => f.IntegratedCode == item.IntegratedCode).PupDateTime =
                    DateTime.Now;
            }

        }

        // UpdateRange marks every pending service loaded at the start as modified, including those
        // the loops did not change.
        _context.UpdateRange(localMasterServices);
        await _context.SaveChangesWithoutChangeAuditFiledAsync();


        // The count is the number of pending services loaded at the start.
        return new SyncResult(false,
            "Sync Services data  .... ", localMasterServices.Count);
    }

    /// <summary>
    /// Pushes at most 50 local admissions per call and marks them pushed. Their ids (patient,
    /// location, insurers, doctors, providers) are the local ones, so the server must hold rows
    /// with those ids. Any exception is logged and reported as a failed result with count 0.
    /// </summary>
    public async Task<SyncResult> PushAdmission(string clinetName)

    {
        try
        {
            // Take(50) has no OrderBy, so the query does not fix which 50 pending admissions are
            // returned. Related service events, their master services, ward details and the
            // inserting and updating users are loaded with them.
            var localAdmissions =
                await _context.Admissions.Where(w => w.PushedDateTime == null).Take(50)
                    .Include(i => i.ServiceEvents)
                    .ThenInclude(serviceEvent => serviceEvent.MasterService)
                    .Include(admission => admission.AdmissionWardDetails)
                    .Include(admission => admission.InserterUser)
                    .Include(admission => admission.UpdaterUser)
                    .Include(admission => admission.ServiceEvents)
                    .ThenInclude(serviceEvent => serviceEvent.InserterUser)
                    .Include(admission => admission.ServiceEvents)
                    .ThenInclude(serviceEvent => serviceEvent.UpdaterUser)
                    .ToListAsync();

            // An empty local batch ends the call before anything is written.
            if (localAdmissions.Any() == false)
                return new SyncResult(false, "Local Services are not valid or synced true .... ");


            var localAdmissionsIntegratedCode = localAdmissions
                .Select(s => s.Id).ToList();

            var serverAdmissions =
                await _pushData.Admissions.ToListAsync();


            var serverUserIntegratedCode =
                serverAdmissions.Select(s => s.Id).ToList();

            var temp = localAdmissions
                .Where(w => serverUserIntegratedCode.Contains(w.Id) == false).ToList();

            var newToServer = new List<Admission>();

            // Every loaded admission is copied, with no check against the server list.
            foreach (var item in localAdmissions)
            {
                // The copy has no Id, so the server assigns one. InsertedBy and UpdatedBy come
                // from the users' BaseTableTraceId, which SyncUser fills. InserterUser is read
                // directly, while a missing UpdaterUser gives a null UpdatedBy. Service events and
                // ward details are not copied.
                var newUser = new Admission()
                {
                    Description = item.Description,
                    InsertBy = item.InsertBy,
                    InsertDate = item.InsertDate,
                    InsertIpAddress = item.InsertIpAddress,
                    InsertedBy = item.InserterUser.BaseTableTraceId,
                    UpdateBy = item.UpdateBy,
                    UpdateDate = item.UpdateDate,
                    UpdateIpAddress = item.UpdateIpAddress,
                    UpdatedBy = item.UpdaterUser?.BaseTableTraceId,
                    IsActive = item.IsActive,
                    VisitFamilyType = item.VisitFamilyType,
                    AccountStatusType = item.AccountStatusType,
                    AdmissionType = item.AdmissionType,
                    AdmissionStatus = item.AdmissionStatus,
                    DoctorID = item.DoctorID,
                    ReferringDoctorId = item.ReferringDoctorId,
                    AdmittingDoctorId = item.AdmittingDoctorId,
                    BS = item.BS,
                    Dis = item.Dis,
                    Sys = item.Sys,
                    Fever = item.Fever,
                    PulseRate = item.PulseRate,
                    DateIn = item.DateIn,
                    CancelReasonID = item.CancelReasonID,
                    ArrivalModeId = item.ArrivalModeId,
                    DateOut = item.DateOut,
                    DischargeType = item.DischargeType,
                    DoctorVisitDate = item.DoctorVisitDate,
                    DoctorVisitType = item.DoctorVisitType,
                    InitialBiography = item.InitialBiography,
                    InsurerID = item.InsurerID,
                    InsurerID2 = item.InsurerID2,
                    Insurer1ClaimNumber = item.Insurer1ClaimNumber,
                    Insurer2ClaimNumber = item.Insurer2ClaimNumber,
                    Insurer1Percent = item.Insurer1Percent,
                    Insurer2Percent = item.Insurer2Percent,
                    MaxCreditInsurer1 = item.MaxCreditInsurer1,
                    MaxCreditInsurer2 = item.MaxCreditInsurer2,
                    IntroducerPatientId = item.IntroducerPatientId,
                    VisitDate = item.VisitDate,
                    LocationID = item.LocationID,
                    ProviderID = item.ProviderID,
                    ProviderID2 = item.ProviderID2,
                    PatientID = item.PatientID,
                    ClientName = clinetName,
                    InsuranceSectionMonthEnum = DateCoordinatorForReport.PersianMonthEnum.فروردین,
                    UnknownPatientName = item.UnknownPatientName
                };

                newToServer.Add(newUser);
                // The stamp goes on the tracked local admission and is written by the local update
                // below.
                item.PushedDateTime = DateTime.Now;
            }

            // Chunk(1000) over at most 50 rows always gives one chunk. With 50 admissions there is
            // a single array of 50, so one add and one save.
            var chunkAdmission = newToServer.Chunk(1000);
            foreach (var item in chunkAdmission)
            {
                // Each chunk is saved to the server before any local stamp is saved. If a later
                // local save fails, those admissions are already on the server but still unpushed
                // locally.
                await _pushData.AddRangeAsync(item.ToList());
                await _pushData.SaveChangesWithoutChangeAuditFiledAsync();
            }


            var chunkUpdateAdmission = localAdmissions.Chunk(1000);

            foreach (var item in chunkUpdateAdmission)
            {
                // UpdateRange marks the whole admission as modified, so the local save writes all
                // of its columns along with PushedDateTime.
                _context.UpdateRange(item.ToList());
                await _context.SaveChangesWithoutChangeAuditFiledAsync();
            }


            // On success the count is the number of admissions sent, and the last argument is a
            // Persian success text.
            return new SyncResult(true,
                "Sync Services data  .... ", localAdmissions.Count, "عملیات موفق آمیز بود");
        }
        catch (Exception e)
        {
            // The message, inner exception and stack trace are logged as a single interpolated
            // string.
            _logger.LogError($"{e.Message},{e.InnerException},{e.StackTrace},{e.StackTrace}");
        }

        // Reached only after the catch block runs, since every path through the try returns.
        return new SyncResult(false, "Sync Services data Error !!!  .... ", 0, "شکست عملیات");
    }

    /// <summary>
    /// Counts, table by table, the local rows whose PushedDateTime is still null, and reports them
    /// as JSON for the page.
    /// </summary>
    public async Task<IActionResult> HowManyRecordsNotPushed()
    {
        List<string> listResult = new List<string>();

        var admission = await _context.Admissions.Where(w => w.PushedDateTime == null).CountAsync();

        // Only tables with a non-zero count add a line, so with 3 unpushed admissions and nothing
        // else pending the list holds one Persian label with 3.
        if (admission > 0)
            listResult.Add($" اطلاعات پذیرش : {admission}");


        // Each count is a separate database query on a different table.
        var serviceEvent = await _context.ServiceEvents.Where(w => w.PushedDateTime == null).CountAsync();

        if (serviceEvent > 0)
            listResult.Add($" خدمات مراجعین : {serviceEvent}");


        // Master services use the same rule, so services that SyncMasterService matched on the
        // server without pushing are still counted here.
        var masterService = await _context.MasterServices.Where(w => w.PushedDateTime == null).CountAsync();

        if (masterService > 0)
            listResult.Add($" خدمات و داروها : {masterService}");


        // Patients are counted here, though no method in this controller pushes them.
        var patient = await _context.Patients.Where(w => w.PushedDateTime == null).CountAsync();

        if (patient > 0)
            listResult.Add($" مراجعین : {patient}");


        // Users count as unpushed on PushedDateTime alone; a missing BaseTableTraceId does not add
        // to this count.
        var users = await _context.Users.Where(w => w.PushedDateTime == null).CountAsync();

        if (users > 0)
            listResult.Add($" عوامل و پرستاران : {users}");


        // Doctors sent by PushDoctors_ are never stamped, so they stay in this count.
        var doctors = await _context.Doctors.Where(w => w.PushedDateTime == null).CountAsync();

        if (doctors > 0)
            listResult.Add($" پزشکان : {doctors}");

        // Any pending table gives a failure-style JSON that carries the list as data. The message
        // is Persian text that advises taking a database backup.
        if (listResult.Any())
        {
            return Json(new
            {
                message = "این داده ها انتقال داده نشده اند !!! از پایگاه داده نسخه پشتیبان تهیه بفرمایید ",
                title = " شکست عملیات",
                data = listResult
            });
        }

        // With nothing pending, the JSON holds only a Persian success message and title, with no
        // data field.
        return Json(new
        {
            message = "انتقال داده ها با موفقیت انجام شده است",
            title = " موفقیت آمیز",
        });
    }
}
