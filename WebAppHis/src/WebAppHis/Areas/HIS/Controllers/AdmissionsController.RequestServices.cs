/*
 * Returns, as JSON, the active service sub-categories of one group category that are both priced
 * at the session's parent location and assigned to the given doctor field at the admission's own
 * location. Three queries run in order: the priced sub-category ids, the admission's location, and
 * then the doctor field's sub-category ids; a final query intersects these.
 */
using Microsoft.AspNetCore.Authorization;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Net.Http.Headers;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Mvc;
using Microsoft.VisualBasic;
using Microsoft.EntityFrameworkCore;
using System;
using System.Numerics;
using System.Threading.Tasks;
using System.Text.Json;
using Entities.HIS;
using ViewModels.HIS.Views;
using Service.HealthCareServices;
using ViewModels.HealthCareServiceViewModels;
using Common;
using System.Dynamic;

namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class AdmissionsController : BaseHisController
    {
        #region request service
        // Existing action to retrieve service sub-categories based on admission and doctor field
        public async Task<string> GetRequestServicesBySecondLevel(int doctorFieldId, long admissionId, int id)
        {
            // When any id is zero, the result is a serialized message string rather than an array,
            // so callers must handle both shapes.
            if (id == 0 || doctorFieldId == 0 || admissionId == 0)
                return JsonSerializer.Serialize("موردی یافت نشد");
            var plid = GetParentLocationIdFromSession();
            // Distinct keeps the id list short, because it is sent back into the final query's IN
            // filter.
            var servicesSubCategoryId = await _context.MasterServicePriceView.AsNoTracking().Where(w => w.LocationId == plid)
                .Select(s => s.SubCategoryId).Distinct().ToListAsync();
            var admission = await _context.Admissions.FindAsync(admissionId);
            // If the admission is not found, location 0 is used, so only doctor-field rows stored
            // with location 0 can match.
            var locationId = admission?.LocationID ?? 0;
            
            var doctorFieldServices = await _context.DoctorFieldServices.Where(w =>
                w.LocationId == locationId && w.DoctorFieldId == doctorFieldId)
                .Select(s => s.SubCategoryId).ToListAsync();
           
            // Each result must appear in both id lists and be active, and results are sorted by
            // name.
            var subHService = await _context.MasterServiceSubCategory.Where(w =>  w.GroupCategoryId==id && doctorFieldServices.Contains(w.Id))
                .Where(w => servicesSubCategoryId.Contains(w.Id) && w.IsActive).OrderBy(o => o.SubCategoryName)
                .AsNoTracking().Select(s=>new {SubCategoryId=s.Id,SubCategoryName=s.SubCategoryName}).ToListAsync();
            
        
            // If nothing matches, this serializes to an empty array.
            return JsonSerializer.Serialize(subHService);
        }

        #endregion request service
    }
}
