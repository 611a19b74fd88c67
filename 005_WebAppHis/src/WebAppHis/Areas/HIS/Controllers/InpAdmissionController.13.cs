using System.ComponentModel;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using AutoMapper.Internal;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Data;
using WebAppHis.Controllers;
using ViewModels;
using ViewModels.HIS;

namespace WebAppHis.Areas.HIS.Controllers
{
    [Area("HIS")]
    [DisplayName("مدیریت بیماران|پذیرش بستری")]
    public partial class InpAdmissionController : BaseHisController
    {
        /// <summary>
        /// locationId is compared as given, so the default 0 matches only rows whose LocationId is
        /// 0.
        /// </summary>
        public async Task<List<AdmissionInpatientViewmodel>> AdmissionLimitListAsync(int offset, int limit, string orderBy = "Id", string searchText = null, int locationId = 0, string userId = null)
        {
            // Both shift bounds are inclusive. Filters and sorting run before Skip/Take, so offset
            // and limit count rows of the filtered, sorted set rather than an arbitrary slice.
            var test = await this.BuilderAdmissionInpatientViewmodel()
                .Where(i => i.ShiftDateTime >= this.CurrentShift.ShiftDateTime && i.ShiftDateTime <= this.CurrentShift.ShiftEndDateTime && i.LocationId == locationId && i.AdmissionUserId == userId)
                .Filter<AdmissionInpatientViewmodel>(HttpContext)
                .OrderBy(orderBy)
                .Skip(offset).Take(limit)
                .ToLinqToDBTable().ToListAsync();

            return test;
        }
    }
}
