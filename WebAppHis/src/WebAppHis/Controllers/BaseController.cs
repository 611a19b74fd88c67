/*
 * Provides a base MVC controller with shared helpers for session-backed parent locations, location
 * settings, accessible locations and role-based report lists. It also runs a named stored
 * procedure and returns its rows as dynamic objects. The two report helpers collect filter values
 * from a view model into a parameter dictionary and check the procedure name against a character
 * pattern. They then pass both to RunQuery, which executes the command on the context's connection
 * and turns each row into an ExpandoObject. Session data comes from the injected user manager, and
 * one PortalDbContext serves both the entity queries and the raw commands.
 */
using Coravel;
using Data;
using Entities.HIS;
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using Entities.ReportsEntities;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;
using Service;
using Service.Contracts;
using ViewModels;
using ViewModels.HIS;
using ViewModels.HumanResourceViewmodels;
using ViewModels.Location;
using ViewModels.ReportRequiermentsViewModels;
using ViewModels.Settings;
using Common;
using Common.Attributes;
using Common.Utilities;
using System.Dynamic;
using System.Data;
using System.Text.RegularExpressions;
namespace WebAppHis.Controllers
{
    public class BaseController : Controller
    {
        #region Fields
        /// <summary>
        /// Supplies the session parent location, location settings and the locations and location
        /// roles the current user can access.
        /// </summary>
        private readonly IApplicationUserManager _userManager;
        /// <summary>
        /// Used both for LINQ queries (Locations, UserRoles, ReportAccesses) and for the raw
        /// DbConnection that RunQuery executes against.
        /// </summary>
        private readonly PortalDbContext _context;

        public BaseController(IApplicationUserManager userManager, PortalDbContext context)
        {
            _userManager = userManager;
            _context = context;
        }
        /// <summary>
        /// Shared result message texts, public constants so other classes can reference them
        /// without an instance.
        /// </summary>
        public  const string InsertSuccess = "درج اطلاعات با موفقیت انجام شد.";
        public  const string EditSuccess = "ویرایش اطلاعات با موفقیت انجام شد.";
        public  const string DeleteSuccess = "حذف اطلاعات با موفقیت انجام شد.";
        public  const string OperationSuccess = "عملیات با موفقیت انجام شد.";
        #endregion
        #region notificaation
        public IActionResult Notification()
        {            
            // Returns the literal "..." when no notification is stored. Otherwise it returns the
            // stored value as text, or an empty string if ToString yields null.
            return ((TempData["notification"] == null) ? Content("...") : Content(TempData?["notification"]?.ToString() ?? ""));
        }

        /// <summary>
        /// Serves the "_DeleteGroup" partial view, and is limited by AjaxOnly to AJAX requests.
        /// </summary>
        [HttpGet]
        [AjaxOnly]
        public IActionResult DeleteGroup()
        {
            return PartialView("_DeleteGroup");
        }
        #endregion

        #region settings
        /// <summary>
        /// Copies the arguments one-to-one into a new TableFieldsViewModel and builds nothing else.
        /// Field2 through Field10 and actionCreateParameters default to empty strings, so callers
        /// pass only the fields they need.
        /// </summary>
        public TableFieldsViewModel setTableValues(string areaName,string controllerName,string ActionCreate,string ActionEdit,string GetUrlParameter,int locationId,
            string tableviewnam, string formname ,string accessBtn,string title, string field1, string field2="",string actionCreateParameters = "",string field3 = "", string field4 = "", string field5 = "", string field6 = "", string field7 = "",
            string field8 = "", string field9 = "", string field10 = "")
        {
                 var viewModel = new TableFieldsViewModel()
                 {
                area = areaName,
                controller= controllerName,               
                 actionCreate= ActionCreate,
                 actionCreateParameters = actionCreateParameters,
                actionEdit = ActionEdit,
                LocationId = locationId,
                getUrl = GetUrlParameter,
                TableViewName = tableviewnam,
                FormName = formname,
                AccessBtn = accessBtn,
                TableTitle = title,
                Field1 = field1,
                Field2 = field2,
                Field3 = field3,
                Field4 = field4,
                Field5 = field5,
                Field6 = field6,
                Field7 = field7,
                Field8 = field8,
                Field9 = field9,
                Field10 = field10
                 };

            return viewModel;
        }
        #endregion

        #region session
        /// <summary>
        /// Asks the user manager for the session's parent location. The method name suggests it
        /// also stores that location in the session.
        /// </summary>
        private async Task<SessionViewmodel> GetSessionViewmodel()
        {
            var session = await _userManager.GetAndSetSessionParentLocationAsync();
            return session;
        }
        /// <summary>
        /// The account of the payroll and stock servers (setting FishSalaryAccount).
        /// </summary>
        protected IConfigurationSection FishSalaryAccount => HttpContext.RequestServices.GetRequiredService<IConfiguration>().GetSection("FishSalaryAccount");

        /// <summary>
        /// Blocks on the async session lookup through .Result and returns only its
        /// ParentLocationId.
        /// </summary>
        public int GetParentLocationIdFromSession()
        {
            var parentLocationId = GetSessionViewmodel().Result.ParentLocationId;
            return parentLocationId;
        }
        /// <summary>
        /// Same blocking lookup as the ID getter, returning ParentLocationName; each call makes its
        /// own session lookup.
        /// </summary>
        public string GetParentLocationNameFromSession()
        {
            var parentLocationName = GetSessionViewmodel().Result.ParentLocationName;
            return parentLocationName;
        }

        /// <summary>
        /// Tries the session parent location first. If that yields no setting, it falls back to the
        /// location's own ParentLocationID. Returns null only when no setting is found for the
        /// session parent and the location ID matches no row.
        /// </summary>
        public async Task<LocationSetting> GetCurrentLocationSetting(int locationId)
        {
            var plId = GetParentLocationIdFromSession();
            var currentLocationSetting = await _userManager.GetCurrentLocationSettingsAsync(plId, locationId);
            if(currentLocationSetting != null)
                return currentLocationSetting;
            // The fallback reads the location by primary key. A location with a null
            // ParentLocationID is looked up under parent 1.
            var location1 = await _context.Locations.FindAsync(locationId);
            if(location1 != null)
                return await _userManager.GetCurrentLocationSettingsAsync(location1.ParentLocationID 
                                                                    ?? 1, locationId);

            return null;
        }
        #endregion
        #region Functas
        /// <summary>
        /// Forwards only parentlocationid to the user manager; a null value is passed through
        /// unchanged.
        /// </summary>
        public async Task<List<LocationNameViewmodel>> GetHasAccessParentLocations(int? parentlocationid = null, 
            bool getImage = false)
        {
            var model = await _userManager.GetHasAccessParentLocations(parentlocationid);
            return model;
        }
        public async Task<List<int>> GetLocationRolesIdByIdAsync()
        {
            var model = await _userManager.GetLocationRolesIdByIdAsync();
            return model;
        }
#region stored procedure
        /// <summary>
        /// Projects each accessible location to a LocationViewModel, copying image, name, ID and
        /// base location types.
        /// </summary>
        public async Task<List<LocationViewModel>> GetPermitListLocationsAsync(int? parentlocation = null)
        {
            var validLocation = await GetHasAccessParentLocations(parentlocation, true);
            var model = validLocation.Select(s => new LocationViewModel()
            {
                Image = s.Image,
                LocationName = s.LocationName,
                Id = s.LocationId,
                baseLocationTypes = s.baseLocationTypes
            }).ToList();    
            return model;
        }

        /// <summary>
        /// NonAction keeps this public helper from being routed as an action. Returns null when the
        /// procedure name fails validation, or when no LocationIds were given and the user can
        /// access no location.
        /// </summary>
        [NonAction]
        public async Task<object> GetStoredProcedureData(AdmissionParamsViewModel viewmodel, CancellationToken cancellationToken)
        {
            var dic = new Dictionary<string, object>();

            // Empty or null date strings become DBNull in RunQuery, so the procedure receives no
            // bound for that side of the range.
            if (!string.IsNullOrEmpty(viewmodel.PersianVisitDateFrom))
                dic.Add("@VisitDateFrom", viewmodel.PersianVisitDateFrom.ConvertShamsiToMiladi());
            else
                dic.Add("@VisitDateFrom",null);
            
            if (!string.IsNullOrEmpty(viewmodel.PersianVisitDateTo))
                dic.Add("@VisitDateTo", viewmodel.PersianVisitDateTo.ConvertShamsiToMiladi(true));
            else
                dic.Add("@VisitDateTo", null);
            
            // The raw Persian date texts are passed as well, each with one extra character
            // appended. A missing date therefore arrives as that single character, not as null.
            dic.Add("@PersianVisitDateFrom", viewmodel.PersianVisitDateFrom + "ـ");
            dic.Add("@PersianVisitDateTo", viewmodel.PersianVisitDateTo + "ـ");
            
            var printUser = User.Identity?.GetUserId();
            dic.Add("@printUser", printUser);
            List<int> locationsIds = new List<int>();

            // Explicit location IDs take priority. Without them, every location the user can
            // access is sent, e.g. access to locations 3 and 7 yields "3,7".
            if (viewmodel.LocationIds != null)
            {
                foreach (var item in viewmodel.LocationIds)
                {
                    locationsIds.Add(item);
                }
            }
            else
            {
                var location = await GetHasAccessParentLocations();
                if (!location.Any())
                    return null;
                foreach (var item in location)
                {
                    locationsIds.Add(item.LocationId);
                }
            }
            dic.Add("@locationsIds", string.Join(",", locationsIds));

            // None maps to null. Any other status is sent as its integer value in text form.
            if (viewmodel.AccountStatusType != AccountStatusType.None)
                dic.Add("@AccountStatusType", ((int)viewmodel.AccountStatusType).ToString());
            else
                dic.Add("@AccountStatusType", null);
            // Each optional ID list below is joined into one comma-separated string, e.g. [4, 9]
            // becomes "4,9". A null list becomes DBNull, while an empty list becomes an empty
            // string.
            if (viewmodel.InsurerIds != null)
            {
                List<int> insurerIds = new List<int>();
                foreach (var item in viewmodel.InsurerIds)
                {
                    insurerIds.Add(item);
                }
                dic.Add("@InsurerIds", string.Join(",", insurerIds));
            }
            else
                dic.Add("@InsurerIds", null);
            if (viewmodel.InsurerIds2 != null)
            {
                List<int> insurerIds = new List<int>();
                foreach (var item in viewmodel.InsurerIds2)
                {
                    insurerIds.Add(item);
                }
                dic.Add("@InsurerIds2", string.Join(",", insurerIds));
            }
            else
                dic.Add("@InsurerIds2", null);
            #region
            if (viewmodel.JanbazOfficeIds != null)
            {
                List<int> janbazofficeIds = new List<int>();
                foreach (var item in viewmodel.JanbazOfficeIds)
                {
                    janbazofficeIds.Add(item);
                }
                dic.Add("@JanbazOfficeIds", string.Join(",", janbazofficeIds));
            }
            else
                dic.Add("@JanbazOfficeIds", null);
            if (viewmodel.DoctorIds != null)
            {
                List<int> doctorIds = new List<int>();
                foreach(var item in viewmodel.DoctorIds)
                {
                    doctorIds.Add(item);
                }
                dic.Add("@DoctorIds", string.Join(",", doctorIds));
            }
            else
                dic.Add("@DoctorIds", null);
            if (viewmodel.ProviderIds != null)
            {
                List<string> providerIds = new List<string>();
                foreach (var item in viewmodel.ProviderIds)
                {
                    providerIds.Add(item);
                }
                dic.Add("@ProviderIds", string.Join(",", providerIds));
            }
            else
                dic.Add("@ProviderIds", null);
            if (viewmodel.ProviderIds2 != null)
            {
                List<string> providerIds2 = new List<string>();
                foreach (var item in viewmodel.ProviderIds2)
                {
                    providerIds2.Add(item);
                }
                dic.Add("@ProviderIds2", string.Join(",", providerIds2));
            }
            else
                dic.Add("@ProviderIds2", null);
            if (viewmodel.GroupIds != null)
            {
                List<int> groupIds = new List<int>();
                foreach (var item in viewmodel.GroupIds)
                {
                    groupIds.Add(item);
                }
                dic.Add("@GroupIds", string.Join(",", groupIds));
            }
            else
                dic.Add("@GroupIds", null);
            if(viewmodel.SubCategoryIds != null)
            {
                List<int> subIds = new List<int>();
                foreach (var item in viewmodel.SubCategoryIds)
                {
                    subIds.Add(item);
                }
                dic.Add("@SubCategoryIds", string.Join(",", subIds));
            }
            else
                dic.Add("@SubCategoryIds", null);
            #endregion
            // @UserID is always null here, and so is @AdmissionID when AdmissionID is 0.
            dic.Add("@UserID", null);
            if (viewmodel.AdmissionID != 0) dic.Add("@AdmissionID", viewmodel.AdmissionID);
            else dic.Add("@AdmissionID", null);

            // Choosing Discharge widens the filter to every non-zero DischargeType value. With
            // values 0, 1, 2 and 3, the parameter becomes "1,2,3". Any other choice is passed as
            // the enum value itself.
            if (viewmodel.DischargeType == DischargeType.Discharge)
            {
                var dischargeList = EnumExtensions.GetValues<DischargeType>().Where(w=>w != 0).Select(s => (int)s).ToList();
                var discharges = string.Join(",", dischargeList);
                dic.Add("@DischargeType", discharges);
            }
            else
                dic.Add("@DischargeType", viewmodel.DischargeType);
            if (!string.IsNullOrEmpty(viewmodel.PersianDateOutFrom))
                dic.Add("@DateOutFrom", viewmodel.PersianDateOutFrom.ConvertShamsiToMiladi());
            else
                dic.Add("@DateOutFrom",null);
            // The end date is moved to 23:59 on the same day so discharges later that day fall
            // inside the range; the null-conditional keeps a failed conversion null.
            if (!string.IsNullOrEmpty(viewmodel.PersianDateOutTo))
                dic.Add("@DateOutTo", viewmodel.PersianDateOutTo.ConvertShamsiToMiladi()?
                    .AddHours(23).AddMinutes(59));
            else
                dic.Add("@DateOutTo",null);
            dic.Add("@PDischargeStartDate", viewmodel.PersianDateOutFrom);
            dic.Add("@PDischargeEndDate", viewmodel.PersianDateOutTo);
            // F23 to F30 are always sent as DBNull so that the positional argument list also
            // covers these procedure parameters.
            dic.Add("@F23", null);
            dic.Add("@F24", null);
            dic.Add("@F25", null);
            dic.Add("@F26", null);
            dic.Add("@F27", null);
            dic.Add("@F28", null);
            dic.Add("@F29", null);
            dic.Add("@F30", null);
            // The exec text lists the parameter names in the order taken from the dictionary and
            // binds them by position. That order must match the procedure's declared parameters,
            // or values land in the wrong arguments.
            var dicParams = new List<string>();
            foreach (var item in dic)
            {
                dicParams.Add(item.Key);
            }
            // The name is concatenated into the SQL text, so only names that pass this check are
            // executed.
            if (!IsValidProcedureName(viewmodel.StoredProcedureName))
                return null;
            var data = await RunQuery("exec " + viewmodel.StoredProcedureName + " " + string.Join(",", dicParams), dic, cancellationToken);
            return data;
        }

        /// <summary>
        /// Accepts only word characters, dots and square brackets. For example, "[dbo].[Rpt_1]"
        /// passes, while a name containing a space, semicolon or quote fails.
        /// </summary>
        private static bool IsValidProcedureName(string procedureName)
        {
            return !string.IsNullOrEmpty(procedureName) && Regex.IsMatch(procedureName, @"^[\w\.\[\]]+$");
        }

        [NonAction]
        public async Task<object> RunQuery(string sqlCommand, Dictionary<string, object> parameters, CancellationToken cancellationToken)
        {
            // Creates the command on the context's own connection. Disposal at the end of the
            // method releases the command and reader, not the connection.
            await using var command = _context.Database.GetDbConnection().CreateCommand();
            command.CommandText = sqlCommand;
            // 300 seconds, to allow long-running report procedures.
            command.CommandTimeout = 300;

            // Opens the connection only if it exists and is not already open; an open connection
            // shared with the context is reused as is.
            if (command?.Connection?.State != ConnectionState.Open
                && command.Connection is not null)
            {
                await command.Connection.OpenAsync(cancellationToken);
            }

            foreach (var item in parameters)
            {
                var parameter = command.CreateParameter();
                parameter.ParameterName = item.Key;
                // Null dictionary values are converted to DBNull, because ADO.NET does not send a
                // plain null as SQL NULL.
                parameter.Value = item.Value ?? DBNull.Value;
                command.Parameters.Add(parameter);
            }
            var records = new List<dynamic>();
            // Only the first result set is read; any further result sets returned by the procedure
            // are ignored.
            await using var dataReader = await command.ExecuteReaderAsync(cancellationToken);

            while (await dataReader.ReadAsync(cancellationToken))
            {
                // Each row becomes an ExpandoObject keyed by column name. A result with two
                // columns of the same name makes Add throw.
                var item = new ExpandoObject() as IDictionary<string, object>;
                for (var i = 0; i < dataReader.FieldCount; i++)
                {
                    var fieldName = dataReader.GetName(i);
                    var fieldValue = dataReader[i];
                    item.Add(fieldName, fieldValue);
                }
                records.Add(item);
            }
            return records;
        }

        /// <summary>
        /// A variant of the admission report path for human-resource procedures, with the same name
        /// check and RunQuery call but a fixed parameter list.
        /// </summary>
        [NonAction]
        public async Task<object> GetStoredProcedureDataForHumanResource(UserProccedsDoServiceViewmodel vm, CancellationToken cancellationToken)
        {
            var dic = new Dictionary<string, object>();
            
            // Unlike the admission variant, missing dates default to today: the start of today and
            // 23:59:59 today.
            if (!string.IsNullOrEmpty(vm.PersianVisitDateFrom))
                dic.Add("@VisitDateFrom", vm.PersianVisitDateFrom.ConvertShamsiToMiladi());
            else
                dic.Add("@VisitDateFrom",DateTime.Today);
            
            // A given end date is moved to 23:59 on that day so the whole day falls in the range.
            if (!string.IsNullOrEmpty(vm.PersianVisitDateTo))
                dic.Add("@VisitDateTo", vm.PersianVisitDateTo.ConvertShamsiToMiladi()?
                .AddHours(23).AddMinutes(59));
            else
                dic.Add("@VisitDateTo", DateTime.Today.AddHours(23).AddMinutes(59).AddSeconds(59));
            
            dic.Add("@PersianVisitDateFrom", vm.PersianVisitDateFrom);
            dic.Add("@PersianVisitDateTo", vm.PersianVisitDateTo);
            
            var printUser = User.Identity?.GetUserId();
            dic.Add("@printUser", printUser);
            
            // Locations always come from the user's access list. With no access, the parameter is
            // an empty string and the procedure still runs.
            var validLocations = await GetHasAccessParentLocations();
            var locationsIds = new List<int>();
            foreach (var item in validLocations)
            {
                locationsIds.Add(item.LocationId);
            }
            dic.Add("@locationsIds", string.Join(",", locationsIds));
            // @UserIds carries the current user's ID, the same value as @printUser.
            dic.Add("@UserIds", User?.Identity?.GetUserId());
            var dicparams = new List<string>();
            foreach (var item in dic)
            {
                dicparams.Add(item.Key);
            }
            if (!IsValidProcedureName(vm.StoredProcedureName))
                return null;
            var data = await RunQuery("exec " + vm.StoredProcedureName + " " + string.Join(",", dicparams), dic, cancellationToken);
            return data;
        }
        #endregion
        #region report
        /// <summary>
        /// Lists reports of the given type and usage that any of the user's roles may access.
        /// Returns an empty list when the user has no roles or no matching report.
        /// </summary>
        public async Task<List<ReportSelectListItemViewmodel>> GetHasAccessReports(string userId, ReportType reportType, ReportUsageType reportUsageType, CancellationToken cancellation)
        {
            var roles = await _context.UserRoles.Where(w => w.UserId == userId).ToListAsync(cancellation);
            if (!roles.Any())
            {
                return new List<ReportSelectListItemViewmodel>();
            }
            var roleId = roles.Select(s => s.RoleId).ToList();
            // Sorts by report number, then display name, and labels each item as number, a space,
            // then name. Distinct removes duplicates that occur when several of the user's roles
            // grant the same report.
            var reportAccesses = await _context.ReportAccesses.Where(w => roleId.Contains(w.RoleId)).Include(i => i.Reports)
                .Where(w => w.Reports.ReportType == reportType).Where(w => w.Reports.UsageType == reportUsageType)
                .OrderBy(o => o.Reports.ReportNo).ThenBy(t => t.Reports.DisplayName).Select(s => new ReportSelectListItemViewmodel
                {
                    Id = s.Reports.Id,
                    DisplayName = s.Reports.ReportNo + " " + s.Reports.DisplayName
                }).Distinct()
                .ToListAsync(cancellation);

            if (!reportAccesses.Any())
                return new List<ReportSelectListItemViewmodel>();

            return reportAccesses;
        }
        #endregion

        #endregion


    }

}
