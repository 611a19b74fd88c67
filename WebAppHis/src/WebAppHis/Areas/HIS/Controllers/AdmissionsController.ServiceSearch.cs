/*
 * Returns JSON lists of active master services for the admissions screens, each an Id plus a label
 * of national code and service name, falling back to the first 100 characters of the display name.
 * SearchServices lists one subcategory's services, by default only those priced for the session's
 * parent location. FindServices matches typed text within one fixed subcategory at that location.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Common;
using Common.Utilities;
using Entities.HIS;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using ViewModels.HIS.Views;



namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class AdmissionsController : BaseHisController
    {
        public async Task<string> SearchServices(int id, bool ignoreContract = false)
        {
            // An id of 0 returns a serialized message string instead of an array, so callers must
            // handle both shapes.
            if (id == 0)
                return JsonSerializer.Serialize("موردی یافت نشد");

            // With ignoreContract set, every active service in the subcategory is listed, whether
            // or not the location has a price for it.
            if (ignoreContract)
            {
                var services1 =
                    await _context.MasterServices.AsNoTracking().Where(w => w.SubCategoryId == id && w.IsActive)
                        .OrderBy(o => o.NationalCode).Select(s => new
                        {
                            s.Id,
                            ServiceName = s.NationalCode + " " + (string.IsNullOrEmpty(s.ServiceName)
                                ? s.DisplayServiceName.Substring(0, 100)
                                : s.ServiceName)
                        }).ToListAsync();
                
                return JsonSerializer.Serialize(services1);
            }

            // The contract filter is keyed to the parent location read from session, so results
            // differ by logged-in location.
            long plid = GetParentLocationIdFromSession();

            //قرارداد فعال
            List<long> serviceId = await _context.MasterServicePriceView.AsNoTracking().Where(w => w.LocationId == plid)
                .Select(s => s.MasterServiceId).Distinct().ToListAsync();

            // A location with no priced services gives an empty serviceId list and so an empty
            // JSON array.
            var services = await _context.MasterServices.AsNoTracking().Where(w =>
                    w.SubCategoryId == id && serviceId.Contains(w.Id) && w.IsActive).OrderBy(o => o.NationalCode).Select(s => new
                    {
                        s.Id,
                        ServiceName = s.NationalCode + " " + (string.IsNullOrEmpty(s.ServiceName)
                            ? s.DisplayServiceName.Substring(0, 100)
                            : s.ServiceName)
                    }).ToListAsync();


            return JsonSerializer.Serialize(services);
        }

        public async Task<object> FindServices(string id)
        {
            long plid = GetParentLocationIdFromSession();

            // The subcategory is fixed here rather than taken from the caller.
            long subId = 63; //کنسولتاسیون

            if (subId == 0)
                return JsonSerializer.Serialize("موردی یافت نشد");

            // تسویه نهایی برای حذف فاصله‌های اضافی
            if (string.IsNullOrWhiteSpace(id))
                id = "";
            else
                id = id.Trim().CleanString();

            // Input that is blank, or empty after trimming and cleaning, returns the message
            // instead of matching every service.
            if (id?.Length == 0)
                return JsonSerializer.Serialize("موردی یافت نشد");

            // Only ServiceName is searched. Distinct collapses identical Id and label pairs when
            // the price view holds several rows for one service.
            var services = await _context.MasterServicePriceView.AsNoTracking().Where(w =>
                    w.LocationId == plid && w.IsActive && w.SubCategoryId == subId && w.ServiceName.Contains(id))
                .OrderBy(o => o.ServiceName).ThenBy(t => t.DisplayServiceName).Select(s => new
                {
                    Id = s.MasterServiceId,
                    ServiceName = s.NationalCode + " " + (string.IsNullOrEmpty(s.ServiceName)
                        ? s.DisplayServiceName.Substring(0, 100)
                        : s.ServiceName)
                }).Distinct().ToListAsync();


            return JsonSerializer.Serialize(services);
        }
    }
}
