/*
 * Returns, as a JSON string, the active service subcategories a doctor may offer at a location. A
 * subcategory is listed only if it has a price under the session's parent location and is linked
 * to the doctor's field at the given location.
 */
using Common;
using Entities.HIS;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Service;
using System;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using ViewModels.HIS.Views;
using WebAppHis.Areas.VELTEVEX.Controllers;
using Data;
using System.Net.Http;
using ViewModels.HIS.HisAdmin;
using System.Threading;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Loader;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.StaticFiles;
using System.ComponentModel.DataAnnotations.Schema;

namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class BaseHisController : BaseVELTEVEXController
    {
        /// <summary>
        /// The result is either a JSON array of {Id, Name} ordered by name, or one serialized
        /// message string when a lookup finds nothing, so callers must handle both shapes.
        /// </summary>
        public async Task<string> GetServiceByLocationIdAndDoctorId(int locationId, int doctorId,
            CancellationToken cancellationToken)
        {
            // Prices are read for the parent location from the session, while doctor and field
            // links use the locationId argument.
            var plId = GetParentLocationIdFromSession();
            var servicesSubCategoryId = await _context.MasterServicePriceView.AsNoTracking()
                .Where(w => w.LocationId == plId)
                .Select(s => s.SubCategoryId)
                .Distinct().ToListAsync(cancellationToken);
            // Checked before the doctor lookup, so an unpriced parent location returns the message
            // without querying the doctor.
            if (!servicesSubCategoryId.Any())
                return JsonSerializer.Serialize("موردی یافت نشد");

            var doctor = await _doctors.GetDoctorInfo(locationId, doctorId, cancellationToken);

            if (doctor == null)
                return JsonSerializer.Serialize("موردی یافت نشد");

            var fieldId = doctor.DoctorFieldId;

            // A doctor with no field cannot be matched to any field services.
            if (!fieldId.HasValue)
                return JsonSerializer.Serialize("موردی یافت نشد");
            var doctorFieldServices = await _context.DoctorFieldServices
                .Where(w => w.LocationId == locationId && w.DoctorFieldId == fieldId)
                .Select(s => s.SubCategoryId).ToListAsync(cancellationToken);

            // Both ID lists are intersected here, so a subcategory linked to the field but
            // unpriced, or inactive, is dropped; an empty intersection serializes as an empty
            // array, not the message.
            var result = await _context.MasterServiceSubCategory
                .Where(w => doctorFieldServices.Contains(w.Id))
                .Where(w => servicesSubCategoryId.Contains(w.Id) && w.IsActive)
                .OrderBy(o => o.SubCategoryName)
                .AsNoTracking()
                .Select(s => new { Id = s.Id, Name = s.SubCategoryName })
                .ToListAsync(cancellationToken);

            return JsonSerializer.Serialize(result);
        }
    }
}
