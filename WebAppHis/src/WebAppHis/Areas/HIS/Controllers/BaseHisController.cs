/*
 * Gives the HIS area's controllers shared lookup helpers: insurers, doctors, veteran offices,
 * family relations, admission staff, providers and service sub-categories. Most methods hand off
 * to a repository; the rest query PortalDbContext directly with EF Core. Several take their
 * location from GetParentLocationIdFromSession, so they depend on a session set up earlier in the
 * request. InsertAdmissionInformations only maps a form view model to an entity, leaving adding
 * and saving to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Common.Utilities;
using Data;
using Entities.HIS;
using Entities.Person;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Service.Contracts;
using Service.HealthCareServices;
using Service.HisRepository.Interfaces;
using Services.Contracts;
using ViewModels.HIS;
using ViewModels.HIS.HisAdmin;
using WebAppHis.Areas.VELTEVEX.Controllers;

namespace WebAppHis.Areas.HIS.Controllers;

[Area("HIS")]
public partial class BaseHisController : BaseVELTEVEXController
{
    /// <summary>
    /// The same context instance is also handed to the base controller, so queries here and in the
    /// base share one unit of work.
    /// </summary>
    private readonly PortalDbContext _context;
    private readonly IApplicationUserManager _userManager;
    private readonly IInsurerRepository _insurer;
    private readonly IDoctorsRepository _doctors;
    private readonly IExpertProviderServiceRepository _provider;
    private readonly IHealthCareWebServices _healthCare;
    private readonly ISecurityTrimmingService _security;
    private readonly ILogger<BaseHisController> _logger;
    private readonly ISmsSender _smsSender;
    private readonly IServiceEventRepository _serviceEvent;
    internal string _rasaServiceCode;

    /// <summary>
    /// userManager and context go to the base constructor as well as into this class's own fields.
    /// </summary>
    public BaseHisController(IApplicationUserManager userManager, PortalDbContext context, IInsurerRepository insurer,
        IDoctorsRepository doctors, IExpertProviderServiceRepository provider, IHealthCareWebServices healthCare,
        ISecurityTrimmingService security, ILogger<BaseHisController> logger, ISmsSender smsSender,
        IServiceEventRepository serviceEvent) : base(userManager, context)
    {
        _context = context;
        _insurer = insurer;
        _doctors = doctors;
        _provider = provider;
        _healthCare = healthCare;
        _security = security;
        _logger = logger;
        _smsSender = smsSender;
        _serviceEvent = serviceEvent;
        _userManager = userManager;
    }

    /// <summary>
    /// The location comes from the session, and the call gets default as its token, so cancelling
    /// the request does not cancel this query.
    /// </summary>
    public async Task<List<InsurerInfo>> GetInsurersAsync()
    {
        return await _insurer.GetListInsurerListOfCurrentLocation(GetParentLocationIdFromSession(), default);
    }

    public async Task<List<InsurerInfo>> GetInsurerInfo(int locationId, int? insurerId1, int? insurerId2, CancellationToken cancellationToken)
    {
        // A missing insurer id is sent as 1; for example (5, null, 3) reaches the repository as
        // (5, 1, 3).
        var model = await _insurer.GetInsurersInfoAsync(locationId, insurerId1 ?? 1, insurerId2 ?? 1, cancellationToken);
        return model;
    }

    public async Task<List<DoctorInfo>> GetDoctors(int locationId, CancellationToken cancellationToken = default)
    {
        return await _doctors.GetDoctors(locationId, true, cancellationToken);
    }

    public async Task<DoctorInfo> GetDoctorInfo(int locationId, int doctorId, CancellationToken cancellationToken = default)
    {
        var doctor = await _doctors.GetDoctorInfo(locationId, doctorId, cancellationToken);
        return doctor;
    }

    public async Task<List<DoctorInfo>> GetDoctorsByEducationLevel(int locationId, DoctorsEducationLevels educationLevel = DoctorsEducationLevels.General, CancellationToken cancellationToken = default)
    {
        return await _doctors.GetDoctorsByEducationLevel(locationId, educationLevel, cancellationToken);
    }

    /// <summary>
    /// Only active offices are returned, sorted by name, with no location filter and no
    /// cancellation token.
    /// </summary>
    public async Task<List<JanbazOffice>> GetJanbazOfficeAsync()
    {
        var janbazOffice = await _context.JanbazOffice
            .Where(w => w.IsActive)
            .OrderBy(o => o.JanbazOfficeName)
            .ToListAsync();
        return janbazOffice;
    }

    /// <summary>
    /// A null educationLevel is passed to the repository unchanged.
    /// </summary>
    public async Task<string> GetDoctorRegistrationNo(int locationId, int doctorId, DoctorsEducationLevels? educationLevel = null, CancellationToken cancellationToken = default)
    {
        return await _doctors.GetRegistrationNo(locationId, doctorId, educationLevel, cancellationToken);
    }

    public async Task<List<FamillyRelation>> GetFamilyRelation()
    {
        // Every relation row is returned, in RelationCode order, with no filter.
        var model = await _context.FamillyRelations
            .OrderBy(o => o.RelationCode)
            .ToListAsync();
        return model;
    }

    public AdmissionInformations InsertAdmissionInformations(AdmissionInfoViewModel viewmodel)
    {
        // The start date falls back to today when its text is empty or the Shamsi conversion
        // returns null. Empty end and letter dates become null. The next-visit and complete dates
        // are converted only when not null. False flags are stored as null, not false. A
        // MissionQty of 0 or less becomes null, while 3 stays 3. GuidController is a new Guid on
        // each call, so two calls with the same view model give different values.
        var admissionInformations = new AdmissionInformations
        {
            InfoStartDate = string.IsNullOrEmpty(viewmodel.PersianInfoStartDate)
                ? DateTime.Today
                : viewmodel.PersianInfoStartDate.ConvertShamsiToMiladi() ?? DateTime.Today,
            InfoEndDate = string.IsNullOrEmpty(viewmodel.PersianInfoEndDate)
                ? null
                : viewmodel.PersianInfoEndDate.ConvertShamsiToMiladi(),
            LetterDate = string.IsNullOrEmpty(viewmodel.PersianLetterDate)
                ? null
                : viewmodel.PersianLetterDate.ConvertShamsiToMiladi(),
            HasNeedNextVisit = viewmodel.HasNeedNextVisit ? true : (bool?)null,
            NextVisitDate = viewmodel.PersianNextVisitDate?.ConvertShamsiToMiladi(),
            LetterNo = viewmodel.LetterNo,
            LetterSigner = viewmodel.LetterSigner,
            SignerTitle = viewmodel.SignerTitle,
            CompleteDate = viewmodel.PersianCompleteDate?.ConvertShamsiToMiladi(),
            IsComplete = viewmodel.IsComplete ? true : (bool?)null,
            Description = viewmodel.AdmissionInfoDescription,
            BonyadCertNo = viewmodel.BonyadCertNo,
            JanbazOfficeId = viewmodel.JanbazOfficeID,
            Recepiant = viewmodel.Recepiant,
            SessionQty = viewmodel.SessionQty,
            Title = viewmodel.Title,
            StartKM = viewmodel.StartKM,
            EndKM = viewmodel.EndKM,
            InfoStartTime = viewmodel.InfoStartTime,
            InfoEndTime = viewmodel.InfoEndTime,
            MissionQty = viewmodel.MissionQty > 0 ? viewmodel.MissionQty : (int?)null,
            StartPoint = viewmodel.StartPoint,
            EndPoint = viewmodel.EndPoint,
            PlaceOfServices = viewmodel.PlaceOfServices,
            GuidClient = viewmodel.GuidClient,
            GuidController = Guid.NewGuid().ToString(),
            CarId = viewmodel.CarId
        };
        // The entity is not attached to the context here.
        return admissionInformations;
    }

    /// <summary>
    /// Returns users holding any admissions role linked to the location. Distinct works on the id and name
    /// pair, so each user appears once. Names are last name first.
    /// </summary>
    public async Task<List<PersonFullName>> AdmissionUsers_bug(int locationId)
    {
        // The claim test is a substring match on ClaimValue. Only RoleID is selected, so the
        // filtered ThenInclude shapes nothing in the result. The ids are loaded into memory first
        // so the next query can use them as a list filter.
        var hasLocationRoleId = await _context.LocationRoles
            .Include(i => i.Role)
            .ThenInclude(i => i.Claims.Where(w => w.ClaimValue.Contains("Admissions")))
            .Where(w => w.LocationId == locationId)
            .Where(w => w.Role.Claims.Any(c => c.ClaimValue.Contains("Admissions")))
            .Select(s => s.RoleID)
            .ToListAsync();

        // A user holding several matching roles yields one UserRoles row per role before Distinct.
        // An empty role list gives an empty result, and no order is applied.
        var users = await _context.UserRoles
            .Where(w => hasLocationRoleId.Contains(w.RoleId))
            .Include(i => i.User)
            .Select(s => new PersonFullName
            {
                FullName = s.User.LastName + " " + s.User.FirstName,
                PersonId = s.UserId
            })
            .Distinct()
            .ToListAsync();
        return users;
    }

    public async Task<List<PersonFullName>> GetProviders(int locationId)
    {
        return await _provider.GetProviders(locationId);
    }

    public async Task<string> GetDoctorsJson(int eduid, int locationid, CancellationToken cancellationToken)
    {
        // Any integer is cast to the enum, including values with no named member.
        // System.Text.Json's default options keep the C# property names as they are.
        var model = await _doctors.GetDoctorsByEducationLevel(locationid, (DoctorsEducationLevels)eduid, cancellationToken);
        return JsonSerializer.Serialize(model);
    }

    /// <summary>
    /// Two round trips are made. First come the distinct sub-category ids that have an active price
    /// at the session's parent location, filtered on msIsActive. Then the active sub-categories
    /// among those ids, sorted by name, are projected into new objects holding only Id and name.
    /// </summary>
    public async Task<List<MasterServiceSubCategory>> GetSubCategoriesWithOutSelectGroups()
    {
        int plid = GetParentLocationIdFromSession();
        var servicesSubCategoryId = await _context.MasterServicePriceView
            .AsNoTracking()
            .Where(w => w.LocationId == plid)
            .Where(w => w.msIsActive)
            .Select(s => s.SubCategoryId)
            .Distinct()
            .ToListAsync();

        var model = await _context.MasterServiceSubCategory
            .Where(w => servicesSubCategoryId.Contains(w.Id))
            .Where(w => w.IsActive)
            .AsNoTracking()
            .OrderBy(o => o.SubCategoryName)
            .Select(s => new MasterServiceSubCategory { Id = s.Id, SubCategoryName = s.SubCategoryName })
            .ToListAsync();
        return model;
    }

    public async Task<List<MasterServiceSubCategory>> GetSubCategoriesWithOutSelectGroups(int locationId, int doctorFieldId, string providerId = null, bool isDrug = false)
    {
        int plid = GetParentLocationIdFromSession();
        // Doctor-field links are matched on the given locationId, while prices below are matched
        // on the session's parent location, so the two locations can differ.
        var doctorFieldServices = await _context.DoctorFieldServices
            .Where(w => w.LocationId == locationId && w.DoctorFieldId == doctorFieldId)
            .Select(s => s.SubCategoryId)
            .ToListAsync();

        var servicesSubCategories = await _context.MasterServicePriceView
            .AsNoTracking()
            .Where(w => w.IsActive)
            .Where(w => (w.IsDrug ?? false) == isDrug)
            .Where(w => w.LocationId == plid && doctorFieldServices.Contains(w.SubCategoryId))
            .Select(s => new MasterServiceSubCategory { Id = s.SubCategoryId, SubCategoryName = s.SubCategoryName })
            .Distinct()
            .ToListAsync();
        return servicesSubCategories;
    }

    /// <summary>
    /// The sub-categories linked to any doctor field of the ward, with an active non-drug price at
    /// the session's parent location (the operating-room admission form).
    /// </summary>
    protected async Task<List<MasterServiceSubCategory>> GetSubCategoriesWithOutSelectGroups(int locationId)
    {
        int plid = GetParentLocationIdFromSession();
        // Unlike the overload above, this one takes the sub-categories of every doctor field at
        // the location, not of one field, and it returns them unsorted.
        var doctorFieldServices = await _context.DoctorFieldServices
            .Where(w => w.LocationId == locationId)
            .Select(s => s.SubCategoryId)
            .ToListAsync();

        return await _context.MasterServicePriceView
            .AsNoTracking()
            .Where(w => w.IsActive)
            .Where(w => !(w.IsDrug ?? false))
            .Where(w => w.LocationId == plid && doctorFieldServices.Contains(w.SubCategoryId))
            .Select(s => new MasterServiceSubCategory { Id = s.SubCategoryId, SubCategoryName = s.SubCategoryName })
            .Distinct()
            .ToListAsync();
    }

    /// <summary>
    /// The call F(true) resolves to the single-parameter overload below, because that one needs no
    /// default filled in. F() can only match that overload as well. This overload is therefore
    /// reached only with two arguments. Its activity filter uses the view's IsActive, whereas the
    /// parameterless GetSubCategoriesWithOutSelectGroups uses msIsActive.
    /// </summary>
    public async Task<List<MasterServiceSubCategory>> GetSubCategoriesWithOutSelectGroupsAndDoctorField(bool isDrug, bool disable = true)
    {
        int plid = GetParentLocationIdFromSession();
        var servicesSubCategories = await _context.MasterServicePriceView
            .AsNoTracking()
            .Where(w => w.IsActive)
            .Where(w => (w.IsDrug ?? false) == isDrug)
            .Where(w => w.LocationId == plid)
            .Select(s => new MasterServiceSubCategory { Id = s.SubCategoryId, SubCategoryName = s.SubCategoryName })
            .Distinct()
            .OrderBy(o => o.SubCategoryName)
            .ToListAsync();
        return servicesSubCategories;
    }

    /// <summary>
    /// This has no location filter and covers active services everywhere. Rows are distinct per
    /// group, subcategory and drug flag, so a subcategory can repeat across groups. isDrug keeps
    /// the drug rows alone; without it, drug and other rows are both returned.
    /// </summary>
    public async Task<List<MasterServiceSubCategoryViewmodel>> GetSubCategoriesWithOutSelectGroupsAndDoctorField(bool isDrug = false)
    {
        var servicesSubCategories = await _context.MasterServices
            .AsNoTracking()
            .Include(i => i.SubCategory)
            .Where(w => w.IsActive)
            .Where(w => !isDrug || w.IsDrug == true)
            .Select(s => new MasterServiceSubCategoryViewmodel
            {
                GroupCategoryID = s.GroupCategoryId,
                Id = s.SubCategoryId,
                SubCategoryName = s.SubCategory.SubCategoryName,
                IsDrug = s.IsDrug ?? false
            })
            .Distinct()
            .OrderBy(o => o.SubCategoryName)
            .ToListAsync();
        return servicesSubCategories;
    }

    public async Task<List<MasterServiceSubCategoryViewmodel>> GetSubCategoriesWithOutSelectGroupsAndDoctorFieldForDrug()
    {
        // GroupCategory is not projected, so Distinct runs on Id, name and flag, giving one row
        // per sub-category rather than one per group. The filter keeps only rows whose flag is
        // true, so IsDrug is true in every returned row.
        var servicesSubCategories = await _context.MasterServices
            .AsNoTracking()
            .Include(i => i.GroupCategory)
            .Include(i => i.SubCategory)
            .Where(w => w.IsDrug ?? false)
            .Where(w => w.IsActive)
            .Select(s => new MasterServiceSubCategoryViewmodel
            {
                Id = s.SubCategoryId,
                SubCategoryName = s.SubCategory.SubCategoryName,
                IsDrug = s.IsDrug ?? false
            })
            .Distinct()
            .OrderBy(o => o.SubCategoryName)
            .ToListAsync();
        return servicesSubCategories;
    }
}
