/*
 * Defines the application's Entity Framework Core context: the Identity tables, the domain DbSets,
 * and the keyless mappings to database views. Every ordinary save goes through three steps. First
 * it normalises the characters in string properties. Then it stamps insert, update and delete
 * fields on BaseEntity rows and queues an Audit row in ChangeLogs for each change. Finally it runs
 * the base save, and if an added row's key was generated by the database, it copies the final key
 * into the audit row and saves once more. The list _auditsAwaitingKeys carries the pending audit
 * rows between those two saves.
 */
using Common.Utilities;
using Data.AssetsMaapings;
using Data.CRMMappings;
using Data.HelpDesk;
using Data.HISMappings;
using Data.HRMappings;
using Data.IdentityMappings;
using Data.InternalMessenger;
using Data.Mappings.DashboardReportMappings;
using Data.Mappings.HomeMappings;
using Entities.AssetsEntities;
using Entities.BaseEntities;
using Entities.CRM;
using Entities.Drugstores;
using Entities.Fava;
using Entities.Quanoria;
using Entities.HIS;
using Entities.HomeEntities;
using Entities.Hr;
using Entities.IdentityEntities;
using Entities.InternalMessenger;
using Entities.LocationsEntities;
using Entities.VELTEVEXDashboard;
using Entities.PublicEntities;
using Entities.ReportsEntities;
using Entities.TorredorEHRs;
using Entities.UserLogEntities;
using Entities.WorkTableEntities;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using System.ComponentModel.DataAnnotations.Schema;
using System.Reflection;
using ViewModels.Drugstore.View;
using ViewModels.QuanoriaViews;
using ViewModels.HIS;
using ViewModels.HIS.Views;
using ViewModels.SyncDbViewmodel;
using InsuranceBox = Entities.HIS.InsuranceBox;
namespace Data
{
    /// <summary>
    /// Identity context whose generic arguments use the application's own User, Role, UserClaim,
    /// UserRole and RoleClaim types with string keys, so Identity tables and domain tables live in
    /// one database and share one save pipeline.
    /// </summary>
    public class PortalDbContext : IdentityDbContext<User, Role, string, UserClaim, UserRole, IdentityUserLogin<string>, RoleClaim, IdentityUserToken<string>>
    {
        /// <summary>
        /// Supplies the current request's user id, user name, remote IP and session values to
        /// AuditFields; outside a request HttpContext can be null.
        /// </summary>
        private readonly IHttpContextAccessor _accessor;
        private readonly ILogger<PortalDbContext> _logger;
        // Audit rows of added entities whose keys the database gives: the keys are written after the save.
        private readonly List<(AuditEntry Entry, Audit Row)> _auditsAwaitingKeys = new();
        /// <summary>
        /// Takes the accessor and logger from dependency injection alongside the options.
        /// </summary>
        public PortalDbContext(DbContextOptions<PortalDbContext> options, IHttpContextAccessor accessor, ILogger<PortalDbContext> logger)
            : base(options)
        {
            _accessor = accessor;
            _logger = logger;
            // Raises the command timeout to 60 minutes for every command this context runs, so
            // long reports and view queries are not cut off at the provider default.
            Database.SetCommandTimeout(TimeSpan.FromMinutes(60));
        }
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Adds extra detail to query and materialisation exceptions; this applies whatever
            // provider the options select.
            optionsBuilder.EnableDetailedErrors(true);
        }
        protected override void OnModelCreating(ModelBuilder builder)
        {
            // Must come first: it builds the Identity model that ApplyCustomIdentityConfigs and
            // the User default below then adjust.
            base.OnModelCreating(builder);

            builder.ApplyCustomIdentityConfigs();
            // A SQL default of GetDate() lets the server fill RegisterDateTime when a new user is
            // inserted without setting it, since EF leaves out a column whose value is still the
            // CLR default.
            builder.Entity<User>().Property(b => b.RegisterDateTime).HasDefaultValueSql("GetDate()");

            builder.ApplyLocationConfig();
            builder.ApplyDashboardConfigs();
            builder.ApplyLocalApplicationsConfig();
            builder.ApplyHisConfigs();
            builder.ApplySyncDataConfigs();
            builder.ApplyDrugStoreConfigs();
            builder.ApplyTorredorEHRConfigs();

            builder.ApplyInternalMessengerConfigs();
            builder.ApplyCrmConfigs();
            builder.ApplyViewConfigs();
            // Each of these view types is declared keyless and mapped with ToView, so queries read
            // from the named database view, nothing is tracked or saved for them, and migrations
            // create no table. The view name does not always match the type name, for example
            // ReceptionTableView reads ReceptionTable.
            builder.Entity<AdmissionView>(v =>
            {
                v.HasNoKey();
                v.ToView("AdmissionView");
            });

            builder.Entity<AdmissionViewWithAmountView>(v =>
            {
                v.HasNoKey();
                v.ToView("AdmissionViewWithAmount");
            });

            builder.Entity<MasterServicePriceView>(v =>
            {
                v.HasNoKey();
                v.ToView("MasterServicePriceView");
            });

            builder.Entity<View_Doctor>(v =>
            {
                v.HasNoKey();
                v.ToView("View_Doctor");
            });

            builder.Entity<CashTurnOversView>(v =>
            {
                v.HasNoKey();
                v.ToView("CashTurnOversView");
            });
            builder.Entity<ReceptionTableView>(v =>
            {
                v.HasNoKey();
                v.ToView("ReceptionTable");
            });
            builder.Entity<ExamServiceView>(v =>
            {
                v.HasNoKey();
                v.ToView("ExamServiceView");
            });
            builder.Entity<PatientHasDrugView>(v =>
            {
                v.HasNoKey();
                v.ToView("PatientHasDrugView");
            });
            builder.Entity<ExamDrugView>(v =>
            {
                v.HasNoKey();
                v.ToView("ExamDrugView");
            });
            builder.Entity<ExamView>(v =>
            {
                v.HasNoKey();
                v.ToView("ExamView");
            });
            builder.Entity<ConsumerServicesView>(v =>
            {
                v.HasNoKey();
                v.ToView("ConsumerServicesView");
            });
            builder.ApplyAssetsConfigs();
            builder.ApplyHrConfigs();
            builder.ApplyRequestWardConfig();
            // Runs last and only when the provider is SQLite, so its defaults can override
            // anything the earlier configuration set for SQL Server.
            if (Database.IsSqlite()) builder.ApplySqliteDefaults();
        }

        /// <summary>
        /// The order matters. Characters are fixed before auditing, so the audit records the stored
        /// text. AuditFields adds its Audit rows before the base save, so they are written in the
        /// same save. SetAuditKeys runs after it, once real keys exist.
        /// </summary>
        public override int SaveChanges()
        {
            ApplyCorrectYeKe();
            AuditFields();
            // Calls the base save directly, so the audit steps are not run again for the audit
            // rows themselves.
            var result = base.SaveChanges();
            // The second save writes only the audit rows whose key values were corrected; the
            // caller still receives the row count of the first save.
            if (SetAuditKeys()) base.SaveChanges();
            return result;
        }

        public override async Task<int> SaveChangesAsync(CancellationToken cancellationToken = default)
        {
            ApplyCorrectYeKe();
            AuditFields();
            // Passing true accepts all changes on success, matching the synchronous overload.
            var result = await base.SaveChangesAsync(true, cancellationToken);
            if (SetAuditKeys()) await base.SaveChangesAsync(true, cancellationToken);
            return result;
        }

        /// <summary>
        /// Skips character fixing, field stamping and auditing entirely; use it when rows must be
        /// saved exactly as they are, with no ChangeLogs entries.
        /// </summary>
        public async Task<int> SaveChangesWithoutChangeAuditFiledAsync(CancellationToken cancellationToken = default)
        {
            return await base.SaveChangesAsync(true, cancellationToken);
        }

        /// <summary>
        /// Attaches the model as Modified, meaning every property is written, then saves through
        /// the audited SaveChangesAsync. It returns true on success and false on a concurrency
        /// conflict; any other exception propagates to the caller.
        /// </summary>
        public async Task<bool> UpdateAsync(object model, CancellationToken cancellationToken = default)
        {
            try
            {
                Update(model);
                await SaveChangesAsync(cancellationToken);
            }
            catch (DbUpdateConcurrencyException ex)
            {
                // Single assumes the conflict concerns exactly one entry. A null result from
                // GetDatabaseValuesAsync means the row no longer exists; in either case nothing is
                // retried and the method returns false.
                var entry = ex.Entries.Single();
                var datavalue = await entry.GetDatabaseValuesAsync(cancellationToken);
                if (datavalue == null)
                {
                    return false;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Normalises every public, readable and writable string property of each added or modified
        /// entity, not only BaseEntity types.
        /// </summary>
        private void ApplyCorrectYeKe()
        {
            // Deleted entries are left out because their values are not written.
            var entities = ChangeTracker.Entries().Where(x => x.State == EntityState.Added || x.State == EntityState.Modified);
            foreach (var entity in entities)
            {
                if (entity.Entity == null)
                    continue;
                // The properties are found by reflection on the runtime type, so a string property
                // mapped only through a field or backing store without a public setter is not
                // touched.
                var stringProperties = entity.Entity.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.CanWrite && p.PropertyType == typeof(string));
                foreach (var stringProperty in stringProperties)
                {
                    var fieldStringValue = (string)stringProperty.GetValue(entity.Entity, null);
                    // Skips the value unless HasValue is true for it, so strings for which it
                    // returns false are kept unchanged.
                    if (fieldStringValue.HasValue())
                    {
                        // First Fa2En, then FixPersianChars; the result replaces the property only
                        // when it differs, so unchanged strings are not rewritten.
                        var fixedString = fieldStringValue.Fa2En().FixPersianChars();
                        if (fixedString == fieldStringValue)
                        {
                            continue;
                        }
                        stringProperty.SetValue(entity.Entity, fixedString, null);
                    }

                }
            }
        }

        /// <summary>
        /// Runs before the base save. It stamps the BaseEntity audit fields, builds an AuditEntry
        /// per changed entity, converts each into an Audit row added to ChangeLogs, and records
        /// which of those rows still hold temporary keys.
        /// </summary>
        private void AuditFields()
        {
            // DetectChanges refreshes the entry states, including edits made by ApplyCorrectYeKe,
            // so the states read below are current.
            ChangeTracker.DetectChanges();
            // Both the id and the name are null when there is no request or no signed-in user.
            var userId = _accessor.HttpContext?.User?.Identity?.GetUserId();
            var userName = _accessor.HttpContext?.User?.Identity?.Name;
            // One local timestamp is shared by every row in this save, so all rows stamped
            // together carry the same time.
            var time = DateTime.Now;
            var ipAddress = (_accessor.HttpContext.GetRemoteIpAddress()).ToString();
            // The work place (the session's centre) by which ChangesLog lists the rows; 0 outside a request.
            var locationId = _accessor.HttpContext?.Features.Get<Microsoft.AspNetCore.Http.Features.ISessionFeature>()?.Session?.GetInt32("ParentLocationId") ?? 0;
            // These column names are still listed in ChangedColumns for updates, but their old and
            // new values are never copied into the audit.
            var auditEntries = new List<AuditEntry>();
            var nonAuditedColumns = new List<string>
            {
                    "InsertedBy",
                    "UpdatedBy",
                    "InsertDate",
                    "UpdateBy",
                    "UpdateDate",
                    "DeleteDate",
                    "RowVersion",
                    "GuidClient",
                    "GuidController"
            };
            // Only entities deriving from BaseEntity are stamped and audited; other tracked types
            // are saved without an audit row.
            foreach (var entry in ChangeTracker.Entries<BaseEntity>())
            {
                if (entry.State == EntityState.Detached || entry.State == EntityState.Unchanged)
                    continue;
                // AuditEntry keeps a reference to the EF entry, which is what later lets
                // SetAuditKeys read the final keys.
                var auditEntry = new AuditEntry(entry);
                auditEntry.TableName = entry.Entity.GetType().Name;
                auditEntry.PersianTableName = entry.Entity.GetType().GetClassDescription();
                auditEntry.UserId = userId;
                auditEntry.UserName = userName;
                auditEntry.LocationId = locationId;
                auditEntries.Add(auditEntry);
                // Each non-key property runs the state switch once, so the stamp fields are
                // assigned once per property with the same values, and AuditType ends up the same
                // for every property.
                foreach (var property in entry.Properties)
                {
                    string propertyName = property.Metadata.Name;
                    var gg = propertyName;
                    // ChangedColumns receives the property name and PChangedColumns receives its
                    // backing field name, which can be null when a property has none.
                    string fieldName = property.Metadata.GetFieldName();
                    // For keys generated by the database, CurrentValue on an Added entry is still
                    // EF Core's temporary value at this point; SetAuditKeys writes the final key.
                    if (property.Metadata.IsPrimaryKey())
                    {
                        auditEntry.KeyValues[propertyName] = property.CurrentValue;
                    }
                    else
                    {
                        switch (entry.State)
                        {
                            // A new row is marked active and stamped with the inserting user, name
                            // and IP. Its audit holds the non-null values not in the excluded
                            // list; for example a new row with Name set and Note null records only
                            // Name.
                            case EntityState.Added:
                                entry.Entity.InsertDate = time;
                                entry.Entity.InsertBy = userName;
                                entry.Entity.InsertedBy = userId;
                                entry.Entity.IsActive = true;
                                entry.Entity.InsertIpAddress = ipAddress;
                                auditEntry.AuditType = AuditType.Create;
                                // Null values are left out of a Create audit, so absent and null
                                // look the same in its NewValues.
                                if (!nonAuditedColumns.Contains(propertyName)
                                    && property.CurrentValue != null)
                                    auditEntry.NewValues[propertyName] = property.CurrentValue;
                                break;

                            // Deletes record only keys, user, location and type; no old values are
                            // captured.
                            case EntityState.Deleted:
                                entry.Entity.DeleteDate = time;
                                entry.Entity.DeleteBy = userName;
                                entry.Entity.UpdateIpAddress = ipAddress;
                                auditEntry.AuditType = AuditType.Delete;
                                break;

                            // Every non-key property of a modified entry is added to
                            // ChangedColumns, and its original and current values are recorded
                            // unless it is excluded. The entity's ActionName is copied to the
                            // audit.
                            case EntityState.Modified:
                                entry.Entity.UpdateDate = time;
                                entry.Entity.UpdateBy = userName;
                                entry.Entity.UpdatedBy = userId;
                                entry.Entity.UpdateIpAddress = ipAddress;
                                auditEntry.AuditType = AuditType.Update;
                                auditEntry.ChangedColumns.Add(gg);
                                auditEntry.PChangedColumns.Add(fieldName);
                                if (!nonAuditedColumns.Contains(propertyName))
                                {
                                    auditEntry.OldValues[propertyName] = property.OriginalValue;
                                    auditEntry.NewValues[propertyName] = property.CurrentValue;
                                }
                                auditEntry.ActionName = entry.Entity.ActionName;
                                break;
                        }

                    }
                }

            }
            // Clears the list left by the previous save on this context before new rows are
            // queued, so SetAuditKeys only handles rows from this save.
            _auditsAwaitingKeys.Clear();
            foreach (var chnageLog in auditEntries)
            {
                var audit = chnageLog.ToAudit();
                // The Audit row joins the same save as the changes it describes.
                ChangeLogs.Add(audit);
                // A row is queued only when one of its key properties still holds an EF temporary
                // value, that is, a key the database will generate. Updated and deleted rows have
                // real keys and are never queued.
                if (chnageLog.Entry.Properties.Any(p => p.Metadata.IsPrimaryKey() && p.IsTemporary)) _auditsAwaitingKeys.Add((chnageLog, audit));
            }
        }

        /// <summary>
        /// After a save, puts the keys the database gave to the added rows into their audit rows;
        /// true when there were any, so the audit rows are saved again.
        /// </summary>
        private bool SetAuditKeys()
        {
            if (!_auditsAwaitingKeys.Any()) return false;
            foreach (var (entry, row) in _auditsAwaitingKeys)
                entry.SetSavedKeys(row);
            return true;
        }
        #region Normal Table

        public virtual DbSet<AppSqlCache> AppSqlCache { get; set; }
        public virtual DbSet<AppVersionHistory> AppVersionHistories { get; set; }
        public virtual DbSet<AppLogHistory> AppLogHistory { get; set; }
        public virtual DbSet<DashboardViewLog> DashboardViewLog { get; set; }
        /// <summary>
        /// The audit rows produced by AuditFields are written to this set; it is the table that
        /// ChangesLog reads.
        /// </summary>
        public virtual DbSet<Audit> ChangeLogs { get; set; }

        public virtual DbSet<AdditionalUserSetting> AdditionalUserSetting { get; set; }

        public virtual DbSet<HosDiskTemp> HosDiskTemp { get; set; }
        public virtual DbSet<UserVisitedPageHistory> UserVisitedPageHistory { get; set; }

        #region Location
        public virtual DbSet<Locations> Locations { get; set; }
        /// <summary>The rooms and beds of the wards, read from Locations.</summary>
        public IQueryable<ViewModels.HIS.RoomViewmodel> Rooms => Locations.Where(w => w.LocationReceptionType == LocationReceptionType.Room)
            .Select(s => new ViewModels.HIS.RoomViewmodel { Id = s.Id, RoomName = s.LocationName, WardID = s.ParentLocationID ?? 0 });
        /// <summary>
        /// Locations typed as Bed, projected to BedViewmodel with the parent location as RoomId; a
        /// bed whose ParentLocationID is null gets RoomId 0. Like Rooms, it is a composable query,
        /// not a separate table.
        /// </summary>
        public IQueryable<ViewModels.HIS.BedViewmodel> Beds => Locations.Where(w => w.LocationReceptionType == LocationReceptionType.Bed)
            .Select(s => new ViewModels.HIS.BedViewmodel { Id = s.Id, BedName = s.LocationName, RoomId = s.ParentLocationID ?? 0 });
        public virtual DbSet<LocationsType> LocationsType { get; set; }
        public virtual DbSet<LocationActivityType> LocationActivityTypes { get; set; }
        public virtual DbSet<LocalApplications> LocalApplications { get; set; }
        public virtual DbSet<LocationDashbordSP> LocationDashbordSP { get; set; }
        public virtual DbSet<LocationRoles> LocationRoles { get; set; }
        public virtual DbSet<LocationUsers> LocationUsers { get; set; }
        #endregion

        #region Report
        public virtual DbSet<Reports> Reports { get; set; }
        public virtual DbSet<ReportAccess> ReportAccesses { get; set; }
        #endregion

        #region HIS
        public virtual DbSet<Car> Cars { get; set; }
        public virtual DbSet<CarType> CarType { get; set; }
        public virtual DbSet<CarDriver> CarDrivers { get; set; }
        #endregion

        #region InternalMessenger
        public virtual DbSet<InternalMessage> InternalMessage { get; set; }
        public virtual DbSet<InternalMessageReceiver> InternalMessageReceiver { get; set; }
        public virtual DbSet<InternalMessageFile> InternalMessageFiles { get; set; }
        #endregion
        public virtual DbSet<DashboardReportCategory> DashboardReportCategories { get; set; }
        public virtual DbSet<ReportsData> ReportsData { get; set; }

        #region Dashboard
        public virtual DbSet<InsuranceDemand> InsuranceDemands { get; set; }
        public virtual DbSet<Deposit> Deposits { get; set; }
        public virtual DbSet<FinancialYear> FinancialYears { get; set; }
        #endregion

        #region Fava
        public virtual DbSet<FavaPhoneBook> FavaPhoneBook { get; set; }
        public virtual DbSet<AppChangeLog> AppChangeLog { get; set; }
        public virtual DbSet<TrainingFile> TrainingFile { get; set; }
        public virtual DbSet<ActivateFishSalary> ActivateFishSalary { get; set; }
        #endregion
        public virtual DbSet<HrRequest> HrRequest { get; set; }


        #endregion
        #region HIS
        public virtual DbSet<Doctors> Doctors { get; set; }
        public virtual DbSet<HisServerSender> HisServerSenders { get; set; }
        public virtual DbSet<Hospital> Hospitals { get; set; }
        public virtual DbSet<DoctorFieldCategory> DoctorFieldCategories { get; set; }
        public virtual DbSet<DoctorJobCategory> DoctorJobCategories { get; set; }
        public virtual DbSet<LocationsDoctors> LocationsDoctors { get; set; }
        public virtual DbSet<DoctorFieldService> DoctorFieldServices { get; set; }
        public virtual DbSet<ProviderFieldService> ProviderFieldService { get; set; }
        public virtual DbSet<LocationsProviderUsers> LocationsProviderUsers { get; set; }

        public virtual DbSet<Patient> Patients { get; set; }
        public virtual DbSet<MaritalStatusData> MaritalStatus { get; set; }
        public virtual DbSet<EducationLevels> EducationLevels { get; set; }
        public virtual DbSet<DiseaseHistory> DiseaseHistory { get; set; }
        public virtual DbSet<PatientDiseaseHistory> PatientDiseaseHistories { get; set; }
        public virtual DbSet<SurgeryHistory> SurgeryHistories { get; set; }
        public virtual DbSet<PatientSurgeryHistory> PatientSurgeryHistories { get; set; }
        public virtual DbSet<AmputationLevel> AmputationLevel { get; set; }
        public virtual DbSet<PatientRecords> PatientRecords { get; set; }
        public virtual DbSet<CollectPatients> CollectPatients { get; set; }
        public virtual DbSet<FamillyRelation> FamillyRelations { get; set; }
        public virtual DbSet<Admission> Admissions { get; set; }
        public virtual DbSet<AdmissionWardDetail> AdmissionWardDetail { get; set; }
        public virtual DbSet<AdmissionReason> AdmissionReasons { get; set; }
        public virtual DbSet<AutomaticService> AutomaticService { get; set; }
        public virtual DbSet<AutomaticServiceDetail> AutomaticServiceDetail { get; set; }
        public virtual DbSet<RoutineService> RoutineService { get; set; }
        public virtual DbSet<RoutineServiceDetail> RoutineServiceDetail { get; set; }
        public virtual DbSet<AdmissionCancelReason> AdmissionCancelReason { get; set; }
        public virtual DbSet<AdmissionInformations> AdmissionInformations { get; set; }
        public virtual DbSet<JanbazOffice> JanbazOffice { get; set; }
        public virtual DbSet<RVUVersions> RVUVersions { get; set; }
        public virtual DbSet<RVUServices> RVUServices { get; set; }
        public virtual DbSet<MasterService> MasterServices { get; set; }
        public virtual DbSet<MasterServiceResult> MasterServiceResult { get; set; }
        public virtual DbSet<MasterServiceGroupCategory> MasterServiceGroupCategory { get; set; }
        public virtual DbSet<MasterServiceSubCategory> MasterServiceSubCategory { get; set; }
        public virtual DbSet<MasterServiceInsuranceContract> MasterServiceInsuranceContract { get; set; }
        public virtual DbSet<ServiceEvent> ServiceEvents { get; set; }
        public virtual DbSet<ServiceEventWebServiceMessage> ServiceEventWebServiceMessages { get; set; }
        public virtual DbSet<ServiceEventProvider> ServiceEventProviders { get; set; }
        public virtual DbSet<ServicesEventRole> ServicesEventRoles { get; set; }
        public virtual DbSet<BillingAccount> BillingAccounts { get; set; }
        public virtual DbSet<Cash> Cash { get; set; }
        public virtual DbSet<CashDiscount> CashDiscount { get; set; }
        public virtual DbSet<CashDiscountType> CashDiscountType { get; set; }
        public virtual DbSet<CashPaymentDevice> CashPaymentDevices { get; set; }
        public virtual DbSet<CashPaymentDetails> CashPaymentDetails { get; set; }
        public virtual DbSet<Bank> Banks { get; set; }
        public virtual DbSet<BankBranch> BankBranch { get; set; }
        public virtual DbSet<BankCash> BankCash { get; set; }
        public virtual DbSet<Insurer> Insurers { get; set; }
        public virtual DbSet<InsurerHistory> InsurerHistories { get; set; }
        public virtual DbSet<InsurerHistoryDetail> InsurerHistoryDetails { get; set; }

        public virtual DbSet<InsurersLocations> InsurersLocations { get; set; }

        public virtual DbSet<InsuranceGroup> InsuranceGroups { get; set; }
        public virtual DbSet<InsuranceBox> InsuranceBox { get; set; }
        public virtual DbSet<UserLogs> UserLogs { get; set; }

        #region Drugstore
        public virtual DbSet<PrescriptionSetting> PrescriptionSetting { get; set; }
        public virtual DbSet<Prescription> Prescriptions { get; set; }
        public virtual DbSet<PrescriptionDetail> PrescriptionDetails { get; set; }
        public virtual DbSet<DrugDoc> DrugDoc { get; set; }
        public virtual DbSet<DrugDocDetails> DrugDocDetails { get; set; }
        public virtual DbSet<DrugCompany> DrugCompany { get; set; }
        public virtual DbSet<DrugDosageType> DrugDosageType { get; set; }
        public virtual DbSet<DrugsRequest> DrugsRequest { get; set; }
        public virtual DbSet<DrugsRequestDetails> DrugsRequestDetails { get; set; }
        #endregion
        #endregion
        #region ViewTable
        /// <summary>
        /// The view DbSets below give query access to the keyless types that OnModelCreating maps
        /// with ToView; they are read-only because keyless types cannot be saved.
        /// </summary>
        [NotMapped]
        public virtual DbSet<AdmissionView> AdmissionView { get; set; }
        [NotMapped]
        public virtual DbSet<AdmissionViewWithAmountView> AdmissionViewWithAmount { get; set; }
        [NotMapped]
        public virtual DbSet<MasterServicePriceView> MasterServicePriceView { get; set; }
        /// <summary>
        /// Carries no NotMapped attribute, unlike its neighbours, but OnModelCreating still
        /// configures it as keyless over View_Doctor.
        /// </summary>
        public virtual DbSet<View_Doctor> View_Doctor { get; set; }
        public virtual DbSet<BaseHealthParameter> BaseHealthParameter { get; set; }

        [NotMapped]
        public virtual DbSet<ExamServiceView> ExamServiceView { get; set; }

        [NotMapped]
        public virtual DbSet<PatientHasDrugView> PatientHasDrugView { get; set; }

        [NotMapped]
        public virtual DbSet<ExamDrugView> ExamDrugView { get; set; }

        [NotMapped]
        public virtual DbSet<ExamView> ExamView { get; set; }
        [NotMapped]
        public virtual DbSet<CashTurnOversView> CashTurnOversView { get; set; }
        [NotMapped]
        public virtual DbSet<ReceptionTableView> ReceptionTable { get; set; }

        /// <summary>
        /// Also configured keyless over ConsumerServicesView in OnModelCreating, despite having no
        /// NotMapped attribute.
        /// </summary>
        public virtual DbSet<ConsumerServicesView> ConsumerServicesView { get; set; }
        #endregion
        #region ViewTable
        public virtual DbSet<SyncDoctorsView> ASyncDoctors { get; set; }
        public virtual DbSet<SyncUsersView> ASyncUsers { get; set; }
        public virtual DbSet<SyncMasterServiceView> ASyncMasterServiceViews { get; set; }
        #endregion
        public virtual DbSet<IntroducerPatient> IntroducerPatient { get; set; }
        public virtual DbSet<Province> Province { get; set; }
        public virtual DbSet<City> City { get; set; }
        public virtual DbSet<CityDistrict> CityDistrict { get; set; }

        public virtual DbSet<TurnRatingReception> TurnRatingReception { get; set; }
        public virtual DbSet<TurnRatingQuota> TurnRatingQuotas { get; set; }
        public virtual DbSet<TurnRatingRkQuotaDetail> TurnRatingRkQuotaDetail { get; set; }
        public virtual DbSet<TurnRatingRKLots> TurnRatingRKLots { get; set; }
        public virtual DbSet<TurnRatingRKLotEvent> TurnRatingRKLotEvents { get; set; }
        public virtual DbSet<TurnRatingCancellationReason> TurnRatingCancellationReasons { get; set; }
        public virtual DbSet<SicknessType> SicknessTypes { get; set; }

        #region Assets
        public virtual DbSet<Goods> Goods { get; set; }
        public virtual DbSet<GoodsCategory> GoodsCategories { get; set; }
        public virtual DbSet<GoodsType> GoodsTypes { get; set; }
        public virtual DbSet<GoodsUnit> GoodsUnits { get; set; }
        public virtual DbSet<AssetsDocuments> AssetsDocuments { get; set; }
        public virtual DbSet<AssetsDocumentsDetails> AssetsDocumentsDetails { get; set; }
        public virtual DbSet<Shops> Shops { get; set; }

        #endregion
        #region TorredorEHR
        public virtual DbSet<OrganizationType> OrganizationType { get; set; }
        public virtual DbSet<MaxaCoding> MaxaCodings { get; set; }
        public virtual DbSet<MaxaCodingDetail> MaxaCodingDetails { get; set; }
        #endregion
        #region CRM
        public virtual DbSet<CrmSMS> CrmSMS { get; set; }
        public virtual DbSet<CrmCustomer> CrmCustomers { get; set; }
        public virtual DbSet<CrmPerson> CrmPersons { get; set; }
        public virtual DbSet<BlackListPhoneNumber> BlackListPhoneNumber { get; set; }
        #endregion

        #region Quanoria
        public virtual DbSet<DeathFormData> DeathFormData { get; set; }
        #endregion
    }
}
