using Entities.HIS;
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using Entities.Person;
using Microsoft.AspNetCore.Identity;
using ViewModels.Location;
using ViewModels.Settings;
using ViewModels.UserManager;

namespace Service.Contracts
{
    /// <summary>
    /// The user manager of Identity, plus the user's work place (the parent location kept in the
    /// session) and the locations the user may use.
    /// </summary>
    public interface IApplicationUserManager
    {
        #region UserManager
        Task<IdentityResult> CreateAsync(User user, string password);
        Task<IdentityResult> UpdateAsync(User user);
        Task<IdentityResult> AddToRoleAsync(User user, string role);
        Task<User> FindByNameAsync(string userName);
        Task<bool> CheckPasswordAsync(User user, string password);
        Task<User> FindByIdAsync(string userId);
        Task<IList<string>> GetRolesAsync(User user);
        Task<IdentityResult> AddToRolesAsync(User user, IEnumerable<string> roles);
        Task<IdentityResult> RemoveFromRolesAsync(User user, IEnumerable<string> roles);
        #endregion

        /// <summary>
        /// The user with its Claims; null when there is none.
        /// </summary>
        Task<User> FindClaimsInUser(string userId);

        /// <summary>
        /// The user with its LocationUsers; null when there is none.
        /// </summary>
        Task<User> FindLocationUsersInUser(string userId);

        /// <summary>
        /// The user with the locations where the user serves as a provider
        /// (ProviderLocationsUsers); null when there is none.
        /// </summary>
        Task<User> FindProviderLocationUsersInUser(string userId);

        /// <summary>
        /// Id, user name, names and the names of the user's roles (Roles); null when there is no
        /// such user.
        /// </summary>
        Task<UsersViewModel> FindUserWithRolesByIdAsync(string userId);

        /// <summary>
        /// The user's own claims of this type become exactly these values (blank values are
        /// skipped). Fails when the user does not exist.
        /// </summary>
        Task<IdentityResult> AddOrUpdateClaimsAsync(string userId, string claimType, IList<string> claimValues);

        /// <summary>
        /// The user's locations (LocationUsers) become exactly these location ids; ids that are no
        /// number or no location are skipped. Fails when the user does not exist.
        /// </summary>
        Task<IdentityResult> AddOrUpdateLocationUsersByUserAsync(string userId, IList<string> locationIds, CancellationToken cancellationToken);

        /// <summary>
        /// The locations where the user serves as a provider (LocationsProviderUsers) become
        /// exactly these location ids, as above.
        /// </summary>
        Task<IdentityResult> AddOrUpdateProviderLocationUsersByUserAsync(string userId, IList<string> locationIds, CancellationToken cancellationToken);

        /// <summary>
        /// The work place in the session; when absent, the signed-in user's own parent location if
        /// the user may still use it (then stored in the session); else ParentLocationId 0.
        /// </summary>
        Task<SessionViewmodel> GetAndSetSessionParentLocationAsync();

        /// <summary>
        /// The settings of a location that is the given centre or one of its children; null when
        /// it is neither.
        /// </summary>
        Task<LocationSetting> GetCurrentLocationSettingsAsync(int parentLocationId, int locationId);

        /// <summary>
        /// The centres the signed-in user may use (null), or the children of the given location
        /// that the user may use; getImage false leaves out their images (the API's lists).
        /// </summary>
        Task<List<LocationNameViewmodel>> GetHasAccessParentLocations(int? parentLocationId, bool getImage = true);

        /// <summary>
        /// The ids of every location the signed-in user may use.
        /// </summary>
        Task<List<int>> GetLocationRolesIdByIdAsync();

        /// <summary>
        /// The user's locations of the work place with this reception type.
        /// </summary>
        Task<List<LocationViewModel>> GetHasAccessLocationsWithReceptionType(LocationReceptionType receptionType);

        /// <summary>
        /// The user's drug stores (ward pharmacy to drug warehouse) of the work place; only the
        /// given one when an id is passed.
        /// </summary>
        Task<List<LocationViewModel>> GetHasAccessLocationsDrugstore(int? id);

        /// <summary>
        /// The user's locations under the given centre that admit this type of admission.
        /// </summary>
        Task<List<LocationViewModel>> GetPermitLocationsByAdmissionAsync(AdmissionType admissionType, int parentLocationId);

        /// <summary>
        /// True when the user is active and may use the centre; the centre then becomes the
        /// session's work place and, with changeLocation, the user's own parent location.
        /// </summary>
        Task<bool> UserCanLogin(string userId, int locationId, bool changeLocation);

        /// <summary>
        /// The work place, the user's name, PC-POS and insurer (IHIO) account; an IHIO session id
        /// and its expiry, when given, are kept in the session.
        /// </summary>
        Task<UserSessionServiceViewmodel> GetUserSession(string userId, DateTime? expireDateTime, string ihioSession);

        /// <summary>
        /// The signed-in user's personnel code (User.Code).
        /// </summary>
        Task<string> GetCurrentUserCode();

        /// <summary>
        /// Every user's id (PersonId) and "LastName FirstName" (FullName).
        /// </summary>
        List<PersonFullName> GetAllPersonFullName();

        /// <summary>
        /// The user's "LastName FirstName"; null when there is no such user.
        /// </summary>
        Task<string> GetFullName(string userId);
    }
}
