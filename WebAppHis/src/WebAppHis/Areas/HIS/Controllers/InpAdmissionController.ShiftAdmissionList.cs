/*
 * Pages through the active, bedridden inpatient admissions that one user recorded at one location
 * during the nursing shift under way. The shift window comes from the local clock. Ordering,
 * request-based filtering and paging are added to the shared admission query before LinqToDB runs
 * it.
 */
using System.ComponentModel;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using AutoMapper.Internal;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Common.Utilities;
using Data;
using Entities.HIS;
using LinqToDB.Async;
using LinqToDB.EntityFrameworkCore;
using System.Linq.Dynamic.Core;
using WebAppHis.Controllers;
using ViewModels;
using ViewModels.HIS;

namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class InpAdmissionController : BaseHisController
    {
        /// <summary>
        /// orderBy is parsed at run time by System.Linq.Dynamic.Core, so it must name a view-model
        /// property. Skip and Take come after ordering, so pages follow that order.
        /// </summary>
        public async Task<List<AdmissionInpatientViewmodel>> AdmissionLimitListAsync(int offset, int limit, string orderBy = "Id", string searchText = null, int locationId = 0, string userId = null)
        {
            var test = await this.BuilderAdmissionInpatientViewmodel()
                .Where(i => i.ShiftDateTime >= this.CurrentShift.ShiftDateTime && i.ShiftDateTime <= this.CurrentShift.ShiftEndDateTime && i.LocationId == locationId && i.AdmissionUserId == userId)
                .Filter<AdmissionInpatientViewmodel>(HttpContext)
                .OrderBy(orderBy)
                .Skip(offset).Take(limit)
                .ToLinqToDB().ToListAsync();

            return test;
        }

        /// <summary>
        /// The inpatients of the centre still in their beds, as the nurse station's rows.
        /// </summary>
        private IQueryable<AdmissionInpatientViewmodel> BuilderAdmissionInpatientViewmodel() =>
            _context.Admissions.Where(w => w.IsActive && w.AdmissionType == AdmissionType.Inpatient && w.DischargeType == DischargeType.Bedriden)
                .AddApplicationUserData().SelectAdmissionInpatientViewmodel();

        /// <summary>
        /// A nursing work shift: from 07:00, 14:00 or 21:00 to the next shift's start.
        /// </summary>
        public record WorkShift(DateTime ShiftDateTime, DateTime ShiftEndDateTime);

        private WorkShift CurrentShift
        {
            get
            {
                var now = DateTime.Now;
                // Before 07:00, adding -3 hours to midnight gives yesterday's 21:00. At 02:30, the
                // shift therefore began at 21:00 the day before.
                var start = now.Date.AddHours(now.Hour >= 21 ? 21 : now.Hour >= 14 ? 14 : now.Hour >= 7 ? 7 : -3);
                // The night shift lasts ten hours and the others seven. One tick is taken off so
                // the inclusive upper bound excludes the next shift's start: 14:00 ends at
                // 20:59:59.9999999.
                return new WorkShift(start, start.AddHours(start.Hour == 7 ? 7 : start.Hour == 14 ? 7 : 10).AddTicks(-1));
            }
        }
    }
}
