/*
 * Returns one page of quota-type reception turns for a location and date range, filtered by
 * patient name or national code, for a list view. It reads the parent location from the session,
 * normalizes the search text, runs one no-tracking EF query with string-based ordering and paging,
 * then numbers the rows by their position across all pages.
 */
using Common;
using Data;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Microsoft.IdentityModel.Tokens;
using Stimulsoft.Base;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Dynamic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Security.Cryptography;
using System.Threading.Tasks;
using ViewModels.HIS;
using ViewModels.TurnRating;
using WebAppHis.Areas.VELTEVEX.Controllers;
using WebAppHis.Controllers;

namespace WebAppHis.Areas.TurnRatings.Controllers
{
    public partial class TurnRatingReceptionController : BaseVELTEVEXController
    {
        /// <summary>
        /// Excluded from routing as an action, so it runs only when other controller code calls it.
        /// </summary>
        [NonAction]
        public async Task<List<TurnRatingQoutaViewmodel>> TurnListQuotaDateFillter(int offset, int limit, string orderBy, string searchText, string userRoles, int locationid, DateTime datefrom, DateTime dateto)
        {

            var plid = GetParentLocationIdFromSession();
            // A zero parent location id returns null rather than an empty list, so callers must
            // check for null.
            if (plid == 0)
            {
                return null;
            }
            // A null search becomes empty, and Contains with an empty string matches every
            // patient, so no name filter applies.
            searchText = searchText ?? string.Empty;
            if (searchText.Length > 0)
            {
                // Arabic yeh and kaf are turned into their Persian forms, so text typed with
                // either keyboard is searched as the Persian letters.
                searchText = searchText.ToString().Replace("ي", "ی").Replace("ك", "ک");
            }
            // Dates are compared by calendar day, so both ends of the range are inclusive whole
            // days. The orderBy string is parsed by System.Linq.Dynamic.Core before Skip and Take
            // page the results. QuotaName takes the patient's first quota, or null if there is
            // none.
            List<TurnRatingQoutaViewmodel> input = await _Context.TurnRatingReception
                 .Where(w => w.ParentLocationId == plid && w.LocationId == locationid && w.TurnDate.Date >= datefrom.Date && w.TurnDate.Date <= dateto.Date)
                 .Include(p => p.Patients).ThenInclude(t => t.TurnRatingQuota)
                 .Include(i => i.Locations)
                 .Include(i => i.Insurers)
                 .Include(u => u.Provider)
                 .Include(r => r.AdmissionReason)
                 .Include(i => i.TurnRatingRkLotEvent)
                 .Where(i => i.Locations.LocationReceptionType == LocationReceptionType.Quota)
                 .Where(x => (x.Patients.LastName.Contains(searchText)) || x.Patients.FirstName.Contains(searchText) || x.Patients.NationalCode.Contains(searchText)).AsNoTracking().OrderBy(orderBy).Skip(offset).Take(limit)
                 .Select(s => new TurnRatingQoutaViewmodel
                 {
                     RateId = s.Id,
                     FullName = s.Patients.LastName + " - " + s.Patients.FirstName,
                     NationalCode = s.Patients.NationalCode,
                     PatientID = s.PatientId,
                     LocationId = s.LocationId,
                     LocationName = s.Locations.LocationName,
                     ProviderName = s.Provider.LastName,
                     HasLots = s.TurnRatingRkLotEvent.Any(),
                     QuotaName = s.Patients.TurnRatingQuota.FirstOrDefault().QuotaName,

                 }).ToListAsync();

            // Numbering continues from the offset: an offset of 20 gives rows 21, 22 and so on.
            int rowNum = offset;
            foreach (var item in input)
            {
                item.Row = ++rowNum;
            }

            return input;

        }
    }
}
