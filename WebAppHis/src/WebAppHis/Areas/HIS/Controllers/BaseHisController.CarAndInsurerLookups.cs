using Common.Utilities;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.Text.Json;
using ViewModels.HIS.HisAdmin;
using ViewModels.HIS.Views;
using ViewModels.Settings;
using WebAppHis.Areas.VELTEVEX.Controllers;

namespace WebAppHis.Areas.HIS.Controllers;


public partial class BaseHisController : BaseVELTEVEXController
{
    /// <summary>
    /// گرفتن اطلاعات خودروی مورد نظر جهت نمایش در زمان تسویه دستی
    /// </summary>
    internal async Task<System.Collections.IEnumerable> GetCarInfo()
    {
        var plId = GetParentLocationIdFromSession();

        // Distinct applies to the Id and Name pair, so each car appears once; a car with Name
        // "Ambulance" and Plaque "12" is shown as "Ambulance - 12", and the list is sorted by that
        // text.
        var model = await _context.Cars.Where(w => w.LocationId == plId && w.IsActive )
            .Select(s => new { s.Id, Name = s.Name + " - " + s.Plaque }).Distinct().OrderBy(o => o.Name)
            .ToListAsync();

        return model;

    }
    /// <summary>
    /// گرفتن اطلاعات خودروی مورد نظر جهت نمایش در زمان تسویه دستی
    /// براساس پزشک انتخاب شده
    /// </summary>
    /// <param name="id">شماره شناسایی پزشک</param>
    public async Task<string> GetCarInfoByProviderId(string id)
    {
        int plid = GetParentLocationIdFromSession();
        // Only the first matching CarId is taken; when the provider has no car assigned, the
        // default value of CarId's type is serialized.
        var model = await _context.CarDrivers.Where(w => w.UserId == id).Select(s => s.CarId)
                .FirstOrDefaultAsync();
        return JsonSerializer.Serialize(model);

    }
    public async Task<UserSessionServiceViewmodel> GetUserSession(string userId, DateTime? expireDateTime = null, string ihioSession = null)
    {
        return await _userManager.GetUserSession(User.Identity.GetUserId(), null, null);
    }
    public async Task<List<InsurerInfo>> GetListInsurerListOfCurrentLocation(CancellationToken cancellationToken = default)
    {
        var plid = GetParentLocationIdFromSession();
        return await _insurer.GetListInsurerListOfCurrentLocation(plid, cancellationToken);
    }
    public async Task<string> GetDoctorServiceByFieldId(int locationId, int doctorId, string providerId)
    {
        var plid = GetParentLocationIdFromSession();

        var servicesSubCategoryId = await _context.MasterServicePriceView.AsNoTracking()
            .Where(w => w.LocationId == plid)
            .Select(s => s.SubCategoryId).Distinct().ToListAsync();

        // When the location has no priced subcategories, a serialized message string is returned
        // instead of an array, so callers must handle both shapes.
        if (!servicesSubCategoryId.Any())
        {
            return JsonSerializer.Serialize("موردی یافت نشد");

        }

        // This is null both when the doctor does not exist and when the doctor has no field set.
        int? doctorFieldId = await _context.Doctors.Where(w => w.Id == doctorId)
            .Select(s => s.DoctorFieldId).FirstOrDefaultAsync();

        if (!doctorFieldId.HasValue)
        {
            return JsonSerializer.Serialize("موردی یافت نشد");

        }

        // This filter uses the locationId argument, while the price list above uses the session's
        // parent location.
        var doctorFieldServices = await _context.DoctorFieldServices.Where(w =>
                w.LocationId == locationId && w.DoctorFieldId == doctorFieldId)
            .Select(s => s.SubCategoryId)
            .ToListAsync();

        // A subcategory is returned only if it is active, is linked to the doctor's field and has
        // a price at the location.
        var model = await _context.MasterServiceSubCategory
            .Where(w => doctorFieldServices.Contains(w.Id))
            .Where(w => servicesSubCategoryId.Contains(w.Id))
            .Where(w => w.IsActive)
            .AsNoTracking()
            .OrderBy(o => o.SubCategoryName)
            .Select(s => new { s.Id, Name = s.SubCategoryName }).ToListAsync();

        return JsonSerializer.Serialize(model);
    }
    /// <summary>
    /// بررسی وضعیت فعال بودن سرویس الکترونیکی برای بیمه انتخاب شده
    /// </summary>
    public async Task<InsurerInfo> HasWebService(int insurerId)
    {
        var plid = GetParentLocationIdFromSession();
        return await _insurer.HasActiveWebService(insurerId, plid);
    }
    /// <summary>
    /// گرفتن لیست قیمت خدمات توسط تعرفه‌گذار مشخص
    /// </summary>
    /// <param name="serviceIds">شناسه خدمات در شناسنامه خدمات مشترک</param>
    /// <param name="insurerId">شناسه بیمه اصلی اطلاعات سرویس‌ها جستجو می‌شود</param>
    /// <param name="insurerId2">شناسه بیمه اختصاصی مرکز درمانی اطلاعات سرویس‌ها جستجو می‌شود</param>
    public async Task<List<MasterServicePriceView>> GetMasterServicePrice(List<long> serviceIds, int insurerId, int insurerId2)
    {
        return await _serviceEvent.GetMasterServicePrice(serviceIds, insurerId, insurerId2);
    }
}
