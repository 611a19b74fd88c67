/*
 * Builds the help-desk request views from one shared projection. The list method filters by the
 * current user's access and an optional status, and the single-record method filters by id. Both
 * then fill the Persian (Shamsi) date strings on the loaded models. Ward, performer and role names
 * are looked up by id inside the projection, so each request arrives with its referral list from
 * one query.
 */
using Common.Utilities;
using Data;
using Entities.HelpDesk;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using Service.HisRepository.Interfaces;
using ViewModels.HelpDesk;

namespace Service.HisRepository
{
    /// <summary>
    /// The help desk's ward requests (RequestWard) with their referrals, read for the lists and
    /// forms of RequestWardsController. A user sees the requests the user raised, those of a ward
    /// the user may use (as asking or as answering ward) and those referred to the user. InsertBy
    /// and UpdateBy of the view models are the users' ids (the rows' InsertedBy and UpdatedBy;
    /// the rows' InsertBy holds the user name).
    /// </summary>
    public class HelpDeskRepository(PortalDbContext context, IApplicationUserManager userManager, IHttpContextAccessor accessor)
        : IHelpDeskRepository
    {
        public async Task<IEnumerable<HelpDeskCreateViewModel>> GetRequestWardUserLoged(int requestStatusType)
        {
            // userId is null when there is no HTTP context or identity; it feeds both the creator
            // test and the referral-performer test below.
            var userId = accessor.HttpContext?.User.Identity?.GetUserId();
            var locationIds = await userManager.GetLocationRolesIdByIdAsync();
            var query = context.Set<RequestWard>().AsNoTracking()
                .Where(w => w.InsertedBy == userId || locationIds.Contains(w.DemanderWardID) || locationIds.Contains(w.RecepterWardID)
                            || w.RequestWardRefers.Any(a => a.PerformerID == userId));
            // A status of 0 keeps every status; any other value is cast to RequestStatusType, so
            // only rows with that numeric status remain.
            if (requestStatusType != 0)
                query = query.Where(w => w.RequestStatusType == (RequestStatusType)requestStatusType);
            // The ordering is added before Project, so it runs in the database; SetPersianDates
            // then works on the materialized list.
            var list = await Project(query.OrderByDescending(o => o.RequestWardID)).ToListAsync();
            list.ForEach(SetPersianDates);
            return list;
        }

        public HelpDeskCreateViewModel GetRequestWard(int id)
        {
            // Returns null when no request has this id; the dates are filled only for a found
            // model.
            var model = Project(context.Set<RequestWard>().AsNoTracking().Where(w => w.RequestWardID == id)).FirstOrDefault();
            if (model != null)
                SetPersianDates(model);
            return model;
        }

        /// <summary>
        /// Shared by both readers, so the list and the form show the same fields. A ward id with no
        /// matching location gives a null ward name. RoleName comes from the refer with the highest
        /// ReferID, while RefersVM lists refers in ascending ReferID order. IsReferd is true when
        /// any refer is marked as referred.
        /// </summary>
        private IQueryable<HelpDeskCreateViewModel> Project(IQueryable<RequestWard> query)
        {
            return query.Select(s => new HelpDeskCreateViewModel
            {
                RequestWardID = s.RequestWardID,
                Title = s.Title,
                Description = s.Description,
                DemanderWardID = s.DemanderWardID,
                DemanderWard = context.Locations.Where(l => l.Id == s.DemanderWardID).Select(l => l.LocationName).FirstOrDefault(),
                RecepterWardID = s.RecepterWardID,
                RecepterWard = context.Locations.Where(l => l.Id == s.RecepterWardID).Select(l => l.LocationName).FirstOrDefault(),
                RequestStatusType = s.RequestStatusType,
                RequestStatusTypeValue = (int)s.RequestStatusType,
                RequestPriorityType = s.RequestPriorityType,
                RequestPriorityTypeValue = (int)s.RequestPriorityType,
                PartNo = s.PartNo,
                IsComplete = s.IsComplete,
                IsActive = s.IsActive,
                VisitDate = s.VisitDate,
                InsertBy = s.InsertedBy,
                InsertDate = s.InsertDate,
                UpdateBy = s.UpdatedBy,
                UpdateDate = s.UpdateDate,
                IsReferd = s.RequestWardRefers.Any(a => a.IsReferd),
                RoleName = s.RequestWardRefers.OrderByDescending(o => o.ReferID)
                    .Select(r => context.Roles.Where(x => x.Id == r.RoleID).Select(x => x.Name).FirstOrDefault()).FirstOrDefault(),
                RefersVM = s.RequestWardRefers.OrderBy(o => o.ReferID).Select(r => new RequestWardRefersViewModel
                {
                    ReferID = r.ReferID,
                    PerformerID = r.PerformerID,
                    PerformerName = context.Users.Where(u => u.Id == r.PerformerID).Select(u => u.LastName + " " + u.FirstName).FirstOrDefault(),
                    RoleID = r.RoleID,
                    RoleName = context.Roles.Where(x => x.Id == r.RoleID).Select(x => x.Name).FirstOrDefault(),
                    IsReferd = r.IsReferd,
                    ReferIsComplete = r.ReferIsComplete,
                    Description = r.Description,
                    InsertBy = r.InsertedBy,
                    InsertDate = r.InsertDate
                }).ToList()
            });
        }

        /// <summary>
        /// All three strings use the yyyy/MM/dd HH:mm pattern. A null RefersVM is treated as an
        /// empty list.
        /// </summary>
        private static void SetPersianDates(HelpDeskCreateViewModel model)
        {
            model.PersianInsertDate = model.InsertDate.ConvertMiladiToShamsi("yyyy/MM/dd HH:mm");
            model.PersianUpdateDate = model.UpdateDate.ConvertMiladiToShamsi("yyyy/MM/dd HH:mm");
            foreach (var refer in model.RefersVM ?? [])
                refer.PersianInsertDate = refer.InsertDate.ConvertMiladiToShamsi("yyyy/MM/dd HH:mm");
        }
    }
}
