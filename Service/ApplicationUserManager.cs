/*
 * Extends Identity's UserManager with a user's claims and location links, the current centre kept
 * in the HTTP session, per-centre location settings held in the memory cache, and lists of
 * locations the signed-in user may use. Every access decision comes from
 * GetHasAccessLocationIdsAsync, which FindUsableCentreAsync and all the location lists call, so a
 * change there affects login, session and location lists together. The centre is read from the
 * session first; if it is absent, the user's stored ParentLocationId is used, checked, and written
 * back to the session. UserCanLogin is the step that checks a chosen centre and puts it in the
 * session, and later calls read it from there.
 */
using System.Globalization;
using System.Linq.Expressions;
using Common.Utilities;
using Data;
using Entities.HIS;
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using Entities.Person;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Service.Contracts;
using ViewModels.Location;
using ViewModels.Settings;
using ViewModels.UserManager;

namespace Service
{
    /// <summary>
    /// A user may use a location linked to the user (LocationUsers) or to one of the user's roles
    /// (LocationRoles), and the children of such a location; a user in the AdminUserSeed role may
    /// use every location. The work place is a centre kept in the session.
    /// </summary>
    public class ApplicationUserManager : UserManager<User>, IApplicationUserManager
    {
        /// <summary>
        /// Session keys. The Ihio pair is written by GetUserSession and read back by it on later
        /// requests.
        /// </summary>
        private const string ParentLocationIdKey = "ParentLocationId";
        private const string ParentLocationNameKey = "ParentLocationName";
        private const string IhioSessionIdKey = "IhioSessionId";
        private const string IhioExpirationKey = "IhioExpiration";

        private readonly PortalDbContext _context;
        private readonly IHttpContextAccessor _accessor;
        private readonly IMemoryCache _cache;
        /// <summary>
        /// Read once at construction. Only RoleName is used, to find the role that may use every
        /// location.
        /// </summary>
        private readonly AdminUserSeed _adminUserSeed;

        public ApplicationUserManager(IUserStore<User> store, IOptions<IdentityOptions> optionsAccessor,
            IPasswordHasher<User> passwordHasher, IEnumerable<IUserValidator<User>> userValidators,
            IEnumerable<IPasswordValidator<User>> passwordValidators, ILookupNormalizer keyNormalizer,
            IdentityErrorDescriber errors, IServiceProvider services, ILogger<UserManager<User>> logger,
            PortalDbContext context, IHttpContextAccessor accessor, IMemoryCache cache, IOptions<AdminUserSeed> adminUserSeed)
            : base(store, optionsAccessor, passwordHasher, userValidators, passwordValidators, keyNormalizer, errors, services, logger)
        {
            _context = context;
            _accessor = accessor;
            _cache = cache;
            _adminUserSeed = adminUserSeed.Value;
        }

        /// <summary>
        /// Null outside a request or when the program has no session.
        /// </summary>
        private ISession Session => _accessor.HttpContext?.Features.Get<ISessionFeature>()?.Session;

        /// <summary>
        /// Null when there is no HttpContext. The callers treat a null or empty id as no user.
        /// </summary>
        private string CurrentUserId => _accessor.HttpContext?.User.Identity?.GetUserId();

        #region claims, roles and locations of a user
        public async Task<User> FindClaimsInUser(string userId)
        {
            // Untracked, and null for an unknown id. Only Claims is loaded; the similar methods
            // below each load just their own collection.
            return await Users.AsNoTracking().Include(i => i.Claims).FirstOrDefaultAsync(f => f.Id == userId);
        }

        public async Task<User> FindLocationUsersInUser(string userId)
        {
            return await Users.AsNoTracking().Include(i => i.LocationUsers).FirstOrDefaultAsync(f => f.Id == userId);
        }

        public async Task<User> FindProviderLocationUsersInUser(string userId)
        {
            return await Users.AsNoTracking().Include(i => i.ProviderLocationsUsers).FirstOrDefaultAsync(f => f.Id == userId);
        }

        public async Task<UsersViewModel> FindUserWithRolesByIdAsync(string userId)
        {
            // The projection runs in SQL. FullName is first name, a space, then last name, and
            // Roles lists role names through the UserRole links. Returns null when no user has the
            // id.
            return await Users.AsNoTracking().Where(w => w.Id == userId)
                .Select(s => new UsersViewModel
                {
                    Id = s.Id,
                    UserName = s.UserName,
                    FirstName = s.FirstName,
                    LastName = s.LastName,
                    FullName = s.FirstName + " " + s.LastName,
                    Roles = s.Roles.Select(r => r.Role.Name).ToList()
                }).FirstOrDefaultAsync();
        }

        public async Task<IdentityResult> AddOrUpdateClaimsAsync(string userId, string claimType, IList<string> claimValues)
        {
            // An unknown user gives a failed result with code UserNotFound, and nothing is
            // changed.
            if (!await _context.Users.AnyAsync(a => a.Id == userId))
                return UserNotFound();
            // Only this user's claims of this type are loaded, so rows of other claim types stay
            // as they are.
            var claims = await _context.UserClaims.Where(w => w.UserId == userId && w.ClaimType == claimType).ToListAsync();
            _context.UserClaims.ReplaceWith(claims, RowReplacement.CleanValues(claimValues), k => k.ClaimValue,
                value => new UserClaim { UserId = userId, ClaimType = claimType, ClaimValue = value });
            return await _context.SaveRowsAsync();
        }

        public async Task<IdentityResult> AddOrUpdateLocationUsersByUserAsync(string userId, IList<string> locationIds, CancellationToken cancellationToken)
        {
            if (!await _context.Users.AnyAsync(a => a.Id == userId, cancellationToken))
                return UserNotFound();
            // Parsed ids are kept only when the location exists, so no link can point at a missing
            // location.
            var ids = await ExistingLocationIdsAsync(locationIds, cancellationToken);
            var locationUsers = await _context.LocationUsers.Where(w => w.UserId == userId).ToListAsync(cancellationToken);
            _context.LocationUsers.ReplaceWith(locationUsers, ids, k => k.LocationId,
                id => new LocationUsers { UserId = userId, LocationId = id });
            return await _context.SaveRowsAsync(cancellationToken);
        }

        public async Task<IdentityResult> AddOrUpdateProviderLocationUsersByUserAsync(string userId, IList<string> locationIds, CancellationToken cancellationToken)
        {
            if (!await _context.Users.AnyAsync(a => a.Id == userId, cancellationToken))
                return UserNotFound();
            var ids = await ExistingLocationIdsAsync(locationIds, cancellationToken);
            // Provider links live in their own table, apart from LocationUsers, so the two lists
            // are replaced independently of each other.
            var providerLocations = await _context.LocationsProviderUsers.Where(w => w.UserID == userId).ToListAsync(cancellationToken);
            _context.LocationsProviderUsers.ReplaceWith(providerLocations, ids, k => k.LocationId,
                id => new LocationsProviderUsers { UserID = userId, LocationId = id });
            return await _context.SaveRowsAsync(cancellationToken);
        }

        private async Task<List<int>> ExistingLocationIdsAsync(IList<string> locationIds, CancellationToken cancellationToken)
        {
            var ids = RowReplacement.ParseIds(locationIds);
            // Contains becomes an SQL IN over the parsed ids. The result holds only ids found in
            // Locations.
            return await _context.Locations.Where(w => ids.Contains(w.Id)).Select(s => s.Id).ToListAsync(cancellationToken);
        }

        private static IdentityResult UserNotFound()
        {
            return IdentityResult.Failed(new IdentityError { Code = nameof(UserNotFound), Description = "کاربر یافت نشد." });
        }
        #endregion

        #region session
        public async Task<SessionViewmodel> GetAndSetSessionParentLocationAsync()
        {
            var session = Session;
            // A missing key, or no session at all, gives 0, which means no centre is stored yet.
            var parentLocationId = session?.GetInt32(ParentLocationIdKey) ?? 0;
            // Fast path: the name is read from the session next to the id that
            // SetSessionParentLocation wrote.
            if (parentLocationId != 0)
                return new SessionViewmodel
                {
                    ParentLocationId = parentLocationId,
                    ParentLocationName = session.GetString(ParentLocationNameKey)
                };

            var userId = CurrentUserId;
            if (userId == null)
                return new SessionViewmodel();
            // Falls back to the user's saved default centre, reading only that column.
            var userParentLocationId = await _context.Users.AsNoTracking().Where(w => w.Id == userId)
                .Select(s => s.ParentLocationId).FirstOrDefaultAsync();
            if (userParentLocationId == null)
                return new SessionViewmodel();
            // The saved default is checked again. A centre the user can no longer use, or one that
            // is not a root location, gives an empty result instead of entering the session.
            var centre = await FindUsableCentreAsync(userId, userParentLocationId.Value);
            if (centre == null)
                return new SessionViewmodel();
            // Storing it here lets later calls in the same session take the fast path.
            return SetSessionParentLocation(centre.Id, centre.LocationName);
        }

        public async Task<bool> UserCanLogin(string userId, int locationId, bool changeLocation)
        {
            // Fails early for an empty id, an unknown user or an inactive one.
            if (string.IsNullOrEmpty(userId))
                return false;
            var user = await FindByIdAsync(userId);
            if (user == null || !user.IsActive)
                return false;
            // locationId must be in the user's access list and must also be a centre. A child ward
            // id fails here even when the user may use that ward.
            var centre = await FindUsableCentreAsync(userId, locationId);
            if (centre == null)
                return false;

            // The session is set before the optional save. The centre is therefore active for this
            // session whether or not it becomes the default.
            SetSessionParentLocation(centre.Id, centre.LocationName);
            // With changeLocation, the chosen centre becomes the saved default that
            // GetAndSetSessionParentLocationAsync falls back to. The write is skipped when the
            // default already matches.
            if (changeLocation && user.ParentLocationId != centre.Id)
            {
                user.ParentLocationId = centre.Id;
                await UpdateAsync(user);
            }
            return true;
        }

        public async Task<UserSessionServiceViewmodel> GetUserSession(string userId, DateTime? expireDateTime, string ihioSession)
        {
            // Resolves the centre first, which may write it to the session along the way.
            var workPlace = await GetAndSetSessionParentLocationAsync();
            var session = Session;
            // Ihio values are stored only when a session id arrives. Otherwise, values stored
            // earlier stay and are returned below.
            if (!string.IsNullOrEmpty(ihioSession))
            {
                session?.SetString(IhioSessionIdKey, ihioSession);
                if (expireDateTime.HasValue)
                    session?.SetString(IhioExpirationKey, expireDateTime.Value.ToString("O", CultureInfo.InvariantCulture));
            }

            // Only these columns are read. The cast lets IsOtp be null when the user has no
            // AdditionalUserSetting row; below, that null becomes false.
            var user = await _context.Users.AsNoTracking().Where(w => w.Id == userId)
                .Select(s => new
                {
                    s.FirstName,
                    s.LastName,
                    s.PCPosId,
                    s.AdditionalUserSetting.IhioUserName,
                    s.AdditionalUserSetting.IhioPassword,
                    IsOtp = (bool?)s.AdditionalUserSetting.IsOtp
                }).FirstOrDefaultAsync();
            // An unknown user gives null, even though the session may already have been written
            // above.
            if (user == null)
                return null;

            // A missing or unparsable stored value, or no session, leaves IhioExpiration null.
            DateTime? ihioExpiration = DateTime.TryParse(session?.GetString(IhioExpirationKey), CultureInfo.InvariantCulture,
                DateTimeStyles.RoundtripKind, out var expiration) ? expiration : null;
            return new UserSessionServiceViewmodel
            {
                ParentLocationId = workPlace.ParentLocationId,
                ParentLocationName = workPlace.ParentLocationName,
                UserId = userId,
                FullName = user.FirstName + " " + user.LastName,
                PcPosId = user.PCPosId,
                IhioUserName = user.IhioUserName,
                IhioPassword = user.IhioPassword,
                IsOtp = user.IsOtp ?? false,
                IhioSessionId = session?.GetString(IhioSessionIdKey),
                IhioExpiration = ihioExpiration
            };
        }

        public async Task<string> GetCurrentUserCode()
        {
            var userId = CurrentUserId;
            // Gives null when no user is signed in or the user's Code is empty.
            return await _context.Users.AsNoTracking().Where(w => w.Id == userId).Select(s => s.Code).FirstOrDefaultAsync();
        }

        private SessionViewmodel SetSessionParentLocation(int parentLocationId, string parentLocationName)
        {
            // A null name is kept in the session as an empty string but returned as null in the
            // model.
            Session?.SetInt32(ParentLocationIdKey, parentLocationId);
            Session?.SetString(ParentLocationNameKey, parentLocationName ?? "");
            return new SessionViewmodel { ParentLocationId = parentLocationId, ParentLocationName = parentLocationName };
        }

        /// <summary>
        /// The centre (a location with no parent) when the user may use it, else null.
        /// </summary>
        private async Task<Locations> FindUsableCentreAsync(string userId, int locationId)
        {
            // The access check runs first. The query below then also requires a root location, so
            // a child id gives null.
            if (!(await GetHasAccessLocationIdsAsync(userId)).Contains(locationId))
                return null;
            // Only Id and LocationName are filled on the returned Locations; its other members
            // keep their defaults.
            return await _context.Locations.AsNoTracking()
                .Where(w => w.Id == locationId && w.ParentLocationID == null)
                .Select(s => new Locations { Id = s.Id, LocationName = s.LocationName })
                .FirstOrDefaultAsync();
        }
        #endregion

        #region settings
        /// <summary>
        /// The settings of a centre and its children are cached together under
        /// "LocationSettings_{centre id}", the key LocationsController clears on a change.
        /// </summary>
        public async Task<LocationSetting> GetCurrentLocationSettingsAsync(int parentLocationId, int locationId)
        {
            // One cache entry covers a whole centre, so the first request for any of its locations
            // fills it. The entry expires a full hour after creation, whether or not it is read in
            // between.
            var settings = await _cache.GetOrCreateAsync($"LocationSettings_{parentLocationId}", async entry =>
            {
                entry.AbsoluteExpirationRelativeToNow = TimeSpan.FromHours(1);
                // Reads only the centre and its direct children. The centre's own row takes its
                // own name as ParentLocationName, and a child takes its parent's name. Null flags
                // become false, MaxPrintCashierFish becomes 1 and DayToShowServiceList becomes 0.
                return await _context.Locations.AsNoTracking()
                    .Where(w => w.Id == parentLocationId || w.ParentLocationID == parentLocationId)
                    .Select(s => new LocationSetting
                    {
                        ParentLocationId = parentLocationId,
                        ParentLocationName = s.Id == parentLocationId ? s.LocationName : s.Parent.LocationName,
                        LocationId = s.Id,
                        LocationName = s.LocationName,
                        IsSepratedDocuments = s.IsSepratedDocuments ?? false,
                        EnableSecondProvider = s.EnableSecondProvider ?? false,
                        EnableSaveRelatedAdmissionInfo = s.EnableSaveRelatedAdmissionInfo ?? false,
                        IsDisableDoctor = s.IsDisableDoctor ?? false,
                        RasaLocationCode = s.RasaLocationCode,
                        ShowAddress = s.ShowPatientAddressInServiceList ?? false,
                        MaxPrintCashierFish = s.MaxPrintCashierFish ?? 1,
                        ShowServiceListOnAdmit = s.ShowServiceListOnAdmit,
                        DayToShowServiceList = s.DayToShowServiceList ?? 0,
                        LocationReceptionType = s.LocationReceptionType,
                        DefaultGenderType = s.DefaultGenderType,
                        BmiLocationCode = s.BmiLocationCode
                    }).ToListAsync();
            });
            // Example: with centre 5 and child 12, locationId 12 gives the child's row and 5 gives
            // the centre's own row. A grandchild, or an id from another centre, gives null.
            return settings.FirstOrDefault(f => f.LocationId == locationId);
        }
        #endregion

        #region access
        public async Task<List<int>> GetLocationRolesIdByIdAsync()
        {
            // Returns the signed-in user's full access list, built from user links, role links and
            // their children.
            return await GetHasAccessLocationIdsAsync(CurrentUserId);
        }

        public async Task<List<LocationNameViewmodel>> GetHasAccessParentLocations(int? parentLocationId, bool getImage = true)
        {
            // The access list is read once and sent to SQL as an IN filter. A null
            // parentLocationId matches root locations, so passing null lists the centres the user
            // may use.
            var hasAccessLocationIds = await GetLocationRolesIdByIdAsync();
            var locations = await _context.Locations.AsNoTracking()
                .Where(w => hasAccessLocationIds.Contains(w.Id) && w.ParentLocationID == parentLocationId)
                .OrderBy(o => o.LocationName)
                .Select(s => new
                {
                    s.Id,
                    s.LocationName,
                    s.ParentLocationID,
                    ParentLocationName = s.Parent.LocationName,
                    s.IsActive,
                    s.Image,
                    s.baseLocationTypes
                }).ToListAsync();
            // Image bytes are always read from the database; getImage false only skips the Base64
            // conversion.
            return locations.Select(s => new LocationNameViewmodel
            {
                LocationId = s.Id,
                LocationName = s.LocationName,
                ParentLocationId = s.ParentLocationID,
                ParentLocationName = s.ParentLocationName,
                IsActive = s.IsActive,
                Image = s.Image == null || !getImage ? null : Convert.ToBase64String(s.Image),
                baseLocationTypes = s.baseLocationTypes
            }).ToList();
        }

        public async Task<List<LocationViewModel>> GetHasAccessLocationsWithReceptionType(LocationReceptionType receptionType)
        {
            // The centre comes from the session or the user's saved default. When neither exists
            // it is 0, which gives an empty list.
            var parentLocationId = (await GetAndSetSessionParentLocationAsync()).ParentLocationId;
            return await GetHasAccessChildLocationsAsync(parentLocationId, w => w.LocationReceptionType == receptionType);
        }

        public async Task<List<LocationViewModel>> GetHasAccessLocationsDrugstore(int? id)
        {
            var parentLocationId = (await GetAndSetSessionParentLocationAsync()).ParentLocationId;
            // The range depends on the numeric order of LocationReceptionType: it takes
            // DrugstoreWard, DrugWarehouse and any values between them. A non-null id narrows the
            // result to that one location.
            return await GetHasAccessChildLocationsAsync(parentLocationId,
                w => w.LocationReceptionType >= LocationReceptionType.DrugstoreWard
                     && w.LocationReceptionType <= LocationReceptionType.DrugWarehouse
                     && (id == null || w.Id == id));
        }

        public async Task<List<LocationViewModel>> GetPermitLocationsByAdmissionAsync(AdmissionType admissionType, int parentLocationId)
        {
            // The flags are nullable, so == true leaves out both false and null. An admission type
            // outside the three cases adds no condition.
            Expression<Func<Locations, bool>> filter = admissionType switch
            {
                AdmissionType.Clinic => w => w.OutPatientAdmit == true,
                AdmissionType.Emergency => w => w.UnderCarePatientAdmit == true,
                AdmissionType.Inpatient => w => w.InPatientAdmit == true,
                _ => w => true
            };
            // Unlike the two methods above, the centre comes from the caller and not from the
            // session.
            return await GetHasAccessChildLocationsAsync(parentLocationId, filter);
        }

        /// <summary>
        /// The children of the centre that the signed-in user may use and that pass the filter.
        /// </summary>
        private async Task<List<LocationViewModel>> GetHasAccessChildLocationsAsync(int parentLocationId,
            Expression<Func<Locations, bool>> filter)
        {
            // 0 means no centre has been chosen, so no query runs.
            if (parentLocationId == 0)
                return new List<LocationViewModel>();
            var hasAccessLocationIds = await GetLocationRolesIdByIdAsync();
            // Lists only direct children of the centre that are also in the access list. Whole
            // entities are loaded and then mapped in memory for the Base64 image and the
            // null-to-false flags.
            var locations = await _context.Locations.AsNoTracking()
                .Where(w => hasAccessLocationIds.Contains(w.Id) && w.ParentLocationID == parentLocationId)
                .Where(filter)
                .OrderBy(o => o.LocationName)
                .ToListAsync();
            return locations.Select(s => new LocationViewModel
            {
                Id = s.Id,
                LocationName = s.LocationName,
                Image = s.Image == null ? null : Convert.ToBase64String(s.Image),
                InPatientAdmit = s.InPatientAdmit ?? false,
                OutPatientAdmit = s.OutPatientAdmit ?? false,
                UnderCarePatientAdmit = s.UnderCarePatientAdmit ?? false,
                LocationReceptionType = s.LocationReceptionType,
                ParentLocationId = s.ParentLocationID,
                baseLocationTypes = s.baseLocationTypes,
                IsDisableDoctor = s.IsDisableDoctor ?? false,
                EnableSecondProvider = s.EnableSecondProvider ?? false,
                EnableSaveRelatedAdmissionInfo = s.EnableSaveRelatedAdmissionInfo ?? false
            }).ToList();
        }

        public List<PersonFullName> GetAllPersonFullName()
        {
            // Runs synchronously. Names are last name first, ordered by last name.
            return Users.AsNoTracking().OrderBy(o => o.LastName)
                .Select(s => new PersonFullName { PersonId = s.Id, FullName = s.LastName + " " + s.FirstName }).ToList();
        }

        public async Task<string> GetFullName(string userId)
        {
            // Same last-name-first form. Returns null for an unknown id.
            return await Users.AsNoTracking().Where(w => w.Id == userId)
                .Select(s => s.LastName + " " + s.FirstName).FirstOrDefaultAsync();
        }

        private async Task<List<int>> GetHasAccessLocationIdsAsync(string userId)
        {
            // No user means an empty list, so every membership check built on it denies access.
            if (string.IsNullOrEmpty(userId))
                return new List<int>();
            var roleIds = await _context.UserRoles.Where(w => w.UserId == userId).Select(s => s.RoleId).ToListAsync();
            // Uses this manager's key normalizer, so the configured name can be compared with the
            // stored NormalizedName.
            var adminRoleName = NormalizeName(_adminUserSeed.RoleName);
            // A member of that role gets every location id, children included, without consulting
            // the link tables.
            if (adminRoleName != null && await _context.Roles.AnyAsync(a => roleIds.Contains(a.Id) && a.NormalizedName == adminRoleName))
                return await _context.Locations.Select(s => s.Id).ToListAsync();

            // Direct user links and the links of all the user's roles go into one list, which may
            // hold repeats.
            var locationIds = await _context.LocationUsers.Where(w => w.UserId == userId).Select(s => s.LocationId).ToListAsync();
            locationIds.AddRange(await _context.LocationRoles.Where(w => roleIds.Contains(w.RoleID)).Select(s => s.LocationId).ToListAsync());
            // Adds one level of children below each linked location. Grandchildren of a linked
            // centre are added only when their own parent is linked.
            var childIds = await _context.Locations
                .Where(w => w.ParentLocationID != null && locationIds.Contains(w.ParentLocationID.Value))
                .Select(s => s.Id).ToListAsync();
            // Union removes repeats. For example, links to 5 and 12, where 12 and 13 are children
            // of 5 and 12 has no children, give 5, 12, 13.
            return locationIds.Union(childIds).ToList();
        }
        #endregion
    }
}
