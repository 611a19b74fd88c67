/*
 * Records the pages the signed-in user visits and builds the home page data. CreateUserPageHistory
 * adds a history row for each visit but skips one that is identical to the user's latest row.
 * GetHomePageAsync loads the active local applications and training files, plus the user's most
 * recently visited distinct pages, which GetVisitedPagesAsync reads from that same history. Both
 * take the user from the current HTTP context, so without a signed-in user nothing is written and
 * the page list is empty.
 */
using Common.Utilities;
using Data;
using Entities.Fava;
using Entities.WorkTableEntities;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using ViewModels.HomeViewModels;
using ViewModels.WorlkTableViewmodels;

namespace Service.CustomServices
{
    public class WorkTableRepository(PortalDbContext context, IHttpContextAccessor accessor) : IWorkTableRepository
    {
        /// <summary>
        /// The cap on how many distinct pages the home page lists.
        /// </summary>
        private const int VisitedPagesCount = 10;

        /// <summary>
        /// Null when there is no HTTP context or no identity.
        /// </summary>
        private string CurrentUserId => accessor.HttpContext?.User.Identity?.GetUserId();

        public async Task<bool> CreateUserPageHistory(string title, string areaName, string controllerName, string actionName)
        {
            var userId = CurrentUserId;
            // False is returned only when there is no user; a skipped duplicate still counts as
            // success.
            if (userId == null)
                return false;
            // The context stores strings with Persian ye, ke and ASCII digits; compare them so.
            title = Normalize(title);
            areaName = Normalize(areaName);
            controllerName = Normalize(controllerName);
            actionName = Normalize(actionName);

            // The row with the highest Id is taken as the latest visit.
            var latest = await context.UserVisitedPageHistory.AsNoTracking().Where(w => w.UserId == userId)
                .OrderByDescending(o => o.Id).FirstOrDefaultAsync();
            // Only back-to-back repeats collapse: reloading page A stores one row, but visiting A,
            // B, A stores three.
            if (latest != null && latest.Name == title && latest.AreaName == areaName
                && latest.ControllerName == controllerName && latest.ActionName == actionName)
                return true;

            await context.UserVisitedPageHistory.AddAsync(new UserVisitedPageHistory
            {
                UserId = userId,
                Name = title,
                AreaName = areaName,
                ControllerName = controllerName,
                ActionName = actionName
            });
            // Saved at once, so the next call's latest-row check already sees this visit.
            await context.SaveChangesAsync();
            return true;
        }

        public async Task<HomePageIndexViewModels> GetHomePageAsync()
        {
            var httpContext = accessor.HttpContext;
            return new HomePageIndexViewModels
            {
                IpAddress = httpContext.GetRemoteIpAddress().ToString(),
                LocalApps = await context.LocalApplications.AsNoTracking().Where(w => w.IsActive)
                    .OrderBy(o => o.Title).ToListAsync(),
                // The file bytes stay in the database; the list needs only their description.
                TrainingFile = await context.TrainingFile.AsNoTracking().Where(w => w.IsActive)
                    .OrderByDescending(o => o.ChangeDate)
                    .Select(s => new TrainingFile
                    {
                        Id = s.Id,
                        Title = s.Title,
                        ChangeDate = s.ChangeDate,
                        Extension = s.Extension,
                        FileType = s.FileType,
                        FileName = s.FileName,
                        Description = s.Description,
                        IsActive = s.IsActive
                    }).ToListAsync(),
                WorkTableVisitedPagesIndexViewmodel = await GetVisitedPagesAsync(CurrentUserId)
            };
        }

        /// <summary>
        /// The user's latest distinct pages, the most recent first.
        /// </summary>
        private async Task<List<WorkTableVisitedPagesIndexViewmodel>> GetVisitedPagesAsync(string userId)
        {
            if (userId == null)
                return new List<WorkTableVisitedPagesIndexViewmodel>();
            // Groups the visits by their four normalized fields and orders the groups by their
            // newest Id. For example, visits A (Id 1), B (Id 2) and A (Id 3) list A first, then B.
            // LastVisit is the group's latest InsertDate.
            var pages = await context.UserVisitedPageHistory.AsNoTracking().Where(w => w.UserId == userId)
                .GroupBy(g => new { g.Name, g.AreaName, g.ControllerName, g.ActionName })
                .Select(s => new
                {
                    s.Key.Name,
                    s.Key.AreaName,
                    s.Key.ControllerName,
                    s.Key.ActionName,
                    LastId = s.Max(m => m.Id),
                    LastVisit = s.Max(m => m.InsertDate)
                })
                .OrderByDescending(o => o.LastId).Take(VisitedPagesCount).ToListAsync();
            // The URL joins only the non-empty parts, e.g. an empty area with controller "Home"
            // and action "Index" gives "/Home/Index".
            return pages.Select(s => new WorkTableVisitedPagesIndexViewmodel
            {
                Name = s.Name,
                UrlAddress = "/" + string.Join("/", new[] { s.AreaName, s.ControllerName, s.ActionName }.Where(w => w.HasValue())),
                AreaName = s.AreaName,
                ControllerName = s.ControllerName,
                ActionName = s.ActionName,
                InsertDate = s.LastVisit
            }).ToList();
        }

        /// <summary>
        /// Null or empty values come back unchanged; any other value goes through Fa2En and then
        /// FixPersianChars.
        /// </summary>
        private static string Normalize(string value)
        {
            return value.HasValue() ? value.Fa2En().FixPersianChars() : value;
        }
    }
}
