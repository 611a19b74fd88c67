/*
 * Builds the application's Entity Framework Core context over the Identity schema, with its entity
 * sets and keyless views, and runs the mapping helpers when the model is created. Each call to the
 * overridden SaveChanges or SaveChangesAsync runs three steps in order. ApplyCorrectYeKe rewrites
 * string properties of added or modified entities. AuditFields stamps user, time and IP fields on
 * BaseEntity rows and queues Audit rows into ChangeLogs, and then the base save writes everything
 * in one batch. When an added row's key comes from the database, SetAuditKeys fills that key into
 * its Audit row after the save, and a second save stores it, with _auditsAwaitingKeys carrying
 * that state between the two steps.
 */
using Common.Utilities;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using System;
using System.Reflection;
using Common;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using System.ComponentModel.DataAnnotations.Schema;
using System.Dynamic;
using Microsoft.AspNetCore.Http;
using Entities.BaseEntities;
using Entities.IdentityEntities;
using Entities.UserLogEntities;
using ViewModels.HIS;
using Entities.HIS;
using Entities.PublicEntities;
using Entities.HomeEntities;
using Entities.VELTEVEXDashboard;
using Entities.Fava;
using Entities.LocationsEntities;
using Entities.ReportsEntities;
using Entities.InternalMessenger;
using Entities.Hr;
using ViewModels.HIS.Views;
using ViewModels.QuanoriaViews;
using ViewModels.Drugstore.View;

namespace Data.Contexts
{
    /// <summary>
    /// Identity context keyed by string, using the custom User, Role, UserClaim, UserRole and
    /// RoleClaim types and the built-in login and token types as they are.
    /// </summary>
    public class PushDataContext : IdentityDbContext<User, Role, string, UserClaim, UserRole, IdentityUserLogin<string>,
    RoleClaim, IdentityUserToken<string>>
    {
        /// <summary>
        /// Gives the current HTTP request, from which AuditFields takes the user id, user name and
        /// remote IP for its stamps.
        /// </summary>
        private readonly IHttpContextAccessor _accessor;
        private readonly ILogger<PushDataContext> _logger;
        // Audit rows of added entities whose keys the database gives: the keys are written after the save.
        private readonly List<(AuditEntry Entry, Audit Row)> _auditsAwaitingKeys = new();

        public PushDataContext(
            DbContextOptions<PushDataContext> options,
            IHttpContextAccessor accessor,
            ILogger<PushDataContext> logger
            ) : base(options)
        {
            this._accessor = accessor;
            _logger = logger;
            // Applies to every command this context sends, including long queries over the views,
            // so a single command may run up to an hour before it fails with a timeout.
            this.Database.SetCommandTimeout(TimeSpan.FromMinutes(60));
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Makes EF report more detail, such as which column failed to read, when reading query
            // results goes wrong, at some cost in query speed.
            optionsBuilder.EnableDetailedErrors(true);
        }



        protected override void OnModelCreating(ModelBuilder builder)
        {
            // Must run first, because it builds the Identity tables that the custom identity
            // mappings on the following lines adjust.
            base.OnModelCreating(builder);
            var assemblyWithConfigurations = typeof(IEntity).Assembly;


            Data.IdentityMappings.IdentityMapping.ApplyCustomIdentityConfigs(builder);

            // When an insert leaves RegisterDateTime at its default, the database fills it with
            // GetDate(), so the stored time is the database server's clock, not the application's.
            builder.Entity<User>().Property(b => b.RegisterDateTime).HasDefaultValueSql("GetDate()");
            Data.HISMappings.LocationConfigs.ApplyLocationConfig(builder);
            Data.Mappings.DashboardReportMappings.DashboardConfigs.ApplyDashboardConfigs(builder);
            Data.Mappings.HomeMappings.LocalApplicationsConfigs.ApplyLocalApplicationsConfig(builder);
            Data.HISMappings.HisConfigs.ApplyHisConfigs(builder);
            Data.HISMappings.SyncDataConfigs.ApplySyncDataConfigs(builder);
            Data.HISMappings.DrugStoreConfigs.ApplyDrugStoreConfigs(builder);
            Data.HISMappings.TorredorEHRConfigs.ApplyTorredorEHRConfigs(builder);
            Data.InternalMessenger.InternalMassengeConfigs.ApplyInternalMessengerConfigs(builder);
            Data.CRMMappings.CrmConfigs.ApplyCrmConfigs(builder);

            Data.HISMappings.ViewConfigs.ApplyViewConfigs(builder);
            // Keyless entities mapped to database views: EF only queries them, cannot track or
            // save them, and migrations do not create them, so views with these exact names must
            // already exist in the database.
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

            builder.Entity<CashTurnOversView>(v =>
            {
                v.HasNoKey();
                v.ToView("CashTurnOversView");
            });


            builder.Entity<ReceptionTableView>(v =>
            {
                v.HasNoKey();
                // The view name here differs from the class name, and the DbSet further down is
                // named ReceptionTable to match.
                v.ToView("ReceptionTable");
            });
            #region Quanoria               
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
            #endregion

            Data.AssetsMaapings.AssetsConfigs.ApplyAssetsConfigs(builder);
            Data.HRMappings.HrConfigs.ApplyHrConfigs(builder);
            // Runs last so the SQLite adjustments see every entity configured above; other
            // providers keep the model exactly as built.
            if (Database.IsSqlite()) builder.ApplySqliteDefaults();
        }


        /// <summary>
        /// Order matters: strings are rewritten before AuditFields so the audit rows hold the
        /// rewritten values, and the audit rows are added before the base save so they go into the
        /// same batch as the changes. The returned count is from the first save only, and that
        /// count already includes the audit rows.
        /// </summary>
        public override int SaveChanges()
        {
            ApplyCorrectYeKe();
            AuditFields();
            var result = base.SaveChanges();
            // The follow-up save calls the base method, so it skips ApplyCorrectYeKe and
            // AuditFields and creates no audit rows about the audit rows.
            if (SetAuditKeys()) base.SaveChanges();
            return result;
        }
        /// <summary>
        /// Same three steps as SaveChanges. Only this overload and the parameterless SaveChanges
        /// are overridden; a caller that passes acceptAllChangesOnSuccess itself reaches the base
        /// methods and skips the string rewriting and auditing.
        /// </summary>
        public override async Task<int> SaveChangesAsync(CancellationToken cancellationToken = default)
        {
            ApplyCorrectYeKe();
            AuditFields();
            // Passing true accepts all changes on success, the same as the base parameterless
            // overload does.
            var result = await base.SaveChangesAsync(true, cancellationToken);
            if (SetAuditKeys()) await base.SaveChangesAsync(true, cancellationToken);
            return result;
        }
        /// <summary>
        /// Saves with no string rewriting, no stamping and no Audit rows, so InsertDate, UpdateBy
        /// and the other bookkeeping fields keep whatever values the caller set.
        /// </summary>
        public async Task<int> SaveChangesWithoutChangeAuditFiledAsync(CancellationToken cancellationToken = default)
        {

            return await base.SaveChangesAsync(true, cancellationToken);
        }

        /// <summary>
        /// Attaches the model as changed and saves it through the audited SaveChangesAsync. Returns
        /// true on success and false on a concurrency conflict; any other exception reaches the
        /// caller.
        /// </summary>
        public async Task<bool> UpdateAsync(object model, CancellationToken cancellationToken = default)
        {
            try
            {
                // Update marks the model and every entity reachable from it as Modified, or as
                // Added where a generated key is still unset, so all their columns are written and
                // BaseEntity types among them are audited.
                this.Update(model);
                await SaveChangesAsync(cancellationToken);
            }
            catch (DbUpdateConcurrencyException ex)
            {
                var exceptMsg = ex.Message;
                var exceptData = ex.Data;
                // Single throws unless exactly one entry is in conflict, and that exception then
                // leaves the method.
                var entry = ex.Entries.Single();
                // Reads the row as it now stands in the database; null means the row no longer
                // exists there.
                var datavalue = await entry.GetDatabaseValuesAsync(cancellationToken);

                if (datavalue is null)
                {
                    return false;
                }
                else
                {
                    return false;

                }
            }
            return true;
        }

        /// <summary>
        /// Covers every added or modified tracked entity, not only BaseEntity types, and every
        /// public instance string property that has both a getter and a setter, whether mapped or
        /// not. Each value that passes HasValue goes through Fa2En and then FixPersianChars.
        /// </summary>
        void ApplyCorrectYeKe()
        {
            var AddedOrModified = ChangeTracker.Entries().Where(x => x.State == EntityState.Added || x.State == EntityState.Modified);
            foreach (var item in AddedOrModified)
            {
                if (item.Entity is null)
                    continue;

                //get all properties that are string
                var stringProperties = item.Entity.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
              .Where(p => p.CanRead && p.CanWrite && p.PropertyType == typeof(string));
                //then apply your extension method on them
                foreach (var stringProperty in stringProperties)
                {
                    var propName = stringProperty.Name;
                    string currentValue = (string)stringProperty.GetValue(item.Entity, null);
                    // Values that HasValue rejects are left untouched.
                    if (currentValue.HasValue())
                    {
                        var modifiesValue = currentValue.Fa2En().FixPersianChars();
                        // Writes back only when the text actually changed, so setters of
                        // unaffected properties are never called; a value that both helpers return
                        // unchanged is skipped.
                        if (modifiesValue == currentValue)
                            continue;
                        stringProperty.SetValue(item.Entity, modifiesValue, null);
                    }
                }
            }
        }

        /// <summary>
        /// Same pass as ApplyCorrectYeKe, but it reads and writes through PropertyReflector and
        /// applies CleanString instead. Only null values are skipped here, so empty strings also go
        /// through CleanString.
        /// </summary>
        void ApplyCorrectYeKeV1()
        {
            var AddedOrModified = ChangeTracker.Entries().Where(x => x.State == EntityState.Added || x.State == EntityState.Modified);
            foreach (var item in AddedOrModified)
            {
                if (item.Entity is null)
                    continue;

                //get all properties that are string
                var stringProperties = item.Entity.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
              .Where(p => p.CanRead && p.CanWrite && p.PropertyType == typeof(string));
                //then apply your extension method on them
                var properties = new PropertyReflector(); ;
                foreach (var stringProperty in stringProperties)
                {
                    var propName = stringProperty.Name;
                    var currentValue = properties.GetValue(item.Entity, propName);
                    if (currentValue is not null)
                    {
                        var modifiesValue = currentValue.ToString().CleanString();
                        if (modifiesValue == currentValue.ToString())
                            continue;
                        properties.SetValue(item.Entity, propName, modifiesValue);
                    }
                }
            }
        }

        /// <summary>
        /// Stamps the bookkeeping fields on every added, modified or deleted BaseEntity, builds one
        /// AuditEntry per such entity, and turns each entry into an Audit row added to ChangeLogs.
        /// Entries whose key is still temporary are kept for SetAuditKeys.
        /// </summary>
        void AuditFields()
        {
            // Brings entity states up to date, including the string rewrites just made, before any
            // state or value is read.
            ChangeTracker.DetectChanges();
            // Null outside an HTTP request, and the user stamps are then null too.
            var UserId = _accessor.HttpContext?.User?.Identity?.GetUserId();
            var UserName = _accessor.HttpContext?.User?.Identity?.Name;
            // One timestamp for the whole save, so all rows saved together share the same
            // InsertDate, UpdateDate or DeleteDate; DateTime.Now is the local time of the
            // application server.
            var now = DateTime.Now;
            var ipAddress = _accessor.HttpContext.GetRemoteIpAddress().ToString();
            var auditEntries = new List<AuditEntry>();

            foreach (var entry in ChangeTracker.Entries<Entities.BaseEntities.BaseEntity>())
            {
                // Unchanged entities get no stamps and no audit row.
                if ((entry.State == EntityState.Detached || entry.State == EntityState.Unchanged))
                    continue;

                // AuditEntry keeps the EntityEntry, and the temporary-key check below reads it
                // back through that reference.
                var auditEntry = new AuditEntry(entry);
                // TableName holds the CLR class name, which can differ from the mapped table name.
                auditEntry.TableName = entry.Entity.GetType().Name;
                
            auditEntry.PersianTableName = EnumExtensions.GetClassDescription(entry.Entity.GetType());                
                // These bookkeeping columns are left out of OldValues and NewValues, but they are
                // still stamped, and for modified rows they still appear in ChangedColumns.
                List<string> auditEntryExceptColumns = "InsertedBy,UpdatedBy,InsertDate,UpdateBy,UpdateDate,DeleteDate,RowVersion,GuidClient,GuidController".Split(',').ToList();

                auditEntry.UserId = UserId;
                auditEntry.UserName = UserName;
                auditEntries.Add(auditEntry);

                foreach (var property in entry.Properties)
                {
                    string propertyName = property.Metadata.Name;
                    string propertyNameClear = propertyName;
                    // GetFieldName gives the backing field EF uses for the property, or null when
                    // it has none, so PChangedColumns can contain nulls.
                    string FieldtableName = property.Metadata.GetFieldName();                   
                    // Keys are read before the row is written. For database-generated keys this is
                    // the value EF holds before the insert; SetAuditKeys writes the final one.
                    if (property.Metadata.IsPrimaryKey())
                    {
                        auditEntry.KeyValues[propertyName] = property.CurrentValue;
                        continue;
                    }
                    // No Unchanged or Detached case is needed, because those entries were skipped
                    // above.
                    switch (entry.State)
                    {
                        case EntityState.Added:
                            // The stamps are assigned again on each non-key property pass, but
                            // with the same values each time, so the result matches a single
                            // assignment. IsActive is forced to true on insert, whatever the
                            // caller set.
                            entry.Entity.InsertDate = now;

                            entry.Entity.InsertBy = UserName;
                            entry.Entity.InsertedBy = UserId;
                            entry.Entity.IsActive = true;
                            entry.Entity.InsertIpAddress = ipAddress;
                            auditEntry.AuditType = AuditType.Create;

                            // Added rows record only non-null values. Example: a new entity with
                            // Name "x" and Note null gets NewValues { Name: "x" } and no Note key.
                            if (!auditEntryExceptColumns.Contains(propertyName) && property.CurrentValue != null)
                            {
                                auditEntry.NewValues[propertyName] = property.CurrentValue;
                            }
                            break;
                        case EntityState.Modified:
                            entry.Entity.UpdateDate = now;

                            entry.Entity.UpdateBy = UserName;
                            entry.Entity.UpdatedBy = UserId;
                            entry.Entity.UpdateIpAddress = ipAddress;
                            auditEntry.AuditType = AuditType.Update;

                            // Every non-key property of a modified entity goes into ChangedColumns
                            // and, unless excluded, into OldValues and NewValues, whether or not
                            // its value changed; after Update(model), EF counts every property as
                            // modified anyway.
                            auditEntry.ChangedColumns.Add(propertyNameClear);
                            auditEntry.PChangedColumns.Add(FieldtableName);

                            if (!auditEntryExceptColumns.Contains(propertyName))
                            {
                                auditEntry.OldValues[propertyName] = property.OriginalValue;
                                auditEntry.NewValues[propertyName] = property.CurrentValue;
                            }
                            // ActionName is copied from the entity, so it holds whatever the
                            // caller set there before saving.
                            auditEntry.ActionName = entry.Entity.ActionName;

                            break;


                        // Deleted rows get the Delete audit type but no old or new values, and the
                        // caller's IP is written to UpdateIpAddress.
                        case EntityState.Deleted:
                            entry.Entity.DeleteDate = now;
                            entry.Entity.DeleteBy = UserName;
                            entry.Entity.UpdateIpAddress = ipAddress;
                            auditEntry.AuditType = AuditType.Delete;
                            break;
                    }
                }
            }

            // Cleared at this point, not after the save, so entries left from an earlier save on
            // the same context never reach the next SetAuditKeys.
            _auditsAwaitingKeys.Clear();
            if (auditEntries.Any())
            {
                foreach (var entryToSave in auditEntries)
                {
                    var audit = entryToSave.ToAudit();
                    // The Audit row is added to the context, so the base save inserts it together
                    // with the audited changes; if that save fails, no Audit row is stored either.
                    ChangeLogs.Add(audit);
                    // IsTemporary marks a key EF has filled with a placeholder until the database
                    // supplies the real value, as with an identity column on insert. Only these
                    // entries need their keys written after the save.
                    if (entryToSave.Entry.Properties.Any(p => p.Metadata.IsPrimaryKey() && p.IsTemporary)) _auditsAwaitingKeys.Add((entryToSave, audit));
                }
            }

        }

        /// <summary>
        /// After a save, puts the keys the database gave to the added rows into their audit rows;
        /// true when there were any, so the audit rows are saved again.
        /// </summary>
        bool SetAuditKeys()
        {
            // Returns false when nothing is waiting, so the caller skips the second save.
            if (!_auditsAwaitingKeys.Any()) return false;
            // The list is not cleared here; the next AuditFields call clears it.
            foreach (var (entry, row) in _auditsAwaitingKeys)
                entry.SetSavedKeys(row);
            return true;
        }
        /// <summary>
        /// Variant of AuditFields that stamps added, modified and deleted entities the same way. It
        /// audits only modified entities, and within them only the properties EF reports as
        /// modified, and it queues nothing for key fix-up.
        /// </summary>
        void AuditFields_old()
        {
            ChangeTracker.DetectChanges();
            var UserId = _accessor.HttpContext?.User?.Identity?.GetUserId();
            var UserName = _accessor.HttpContext?.User?.Identity?.Name;
            var now = DateTime.Now;
            var ipAddress = _accessor.HttpContext.GetRemoteIpAddress().ToString();
            var auditEntries = new List<AuditEntry>();
            // Unchanged and Detached entries are not skipped here, but they fall through the
            // switch without any change.
            foreach (var entry in ChangeTracker.Entries<Entities.BaseEntities.BaseEntity>())
            {

                var auditEntry = new AuditEntry(entry);
                auditEntry.TableName = entry.Entity.GetType().Name;
                auditEntry.PersianTableName = EnumExtensions.GetClassDescription(entry.Entity.GetType());
                if (entry.State == EntityState.Modified)
                    auditEntries.Add(auditEntry);
                switch (entry.State)
                {
                    case EntityState.Added:

                        entry.Entity.InsertDate = now;
                        entry.Entity.InsertBy = UserName;
                        entry.Entity.InsertedBy = UserId;
                        entry.Entity.IsActive = true;
                        entry.Entity.InsertIpAddress = ipAddress;
                        break;
                    case EntityState.Modified:

                        entry.Entity.UpdateDate = now;
                        entry.Entity.UpdateBy = UserName;
                        entry.Entity.UpdatedBy = UserId;
                        entry.Entity.UpdateIpAddress = ipAddress;

                        foreach (var property in entry.Properties)
                        {
                            string propertyName = property.Metadata.Name;
                            string propertyNameClear = propertyName;
                            string tableName = property.GetType().GetDisplayProperty();
                            if (property.Metadata.IsPrimaryKey())
                            {
                                auditEntry.KeyValues[propertyName] = property.CurrentValue;
                                continue;
                            }
                            // Only changed properties are recorded. Example: a modified entity
                            // whose Name alone was edited gets ChangedColumns [Name] and a single
                            // old/new pair.
                            if (property.IsModified)
                            {
                                auditEntry.UserId = UserId;
                                auditEntry.UserName = UserName;
                                var auditEntries1 = auditEntries.Select(x => x.Entry.Entity).FirstOrDefault();
                                auditEntry.ChangedColumns.Add(propertyNameClear);
                                auditEntry.PChangedColumns.Add(tableName);
                                auditEntry.AuditType = AuditType.Update;
                                auditEntry.OldValues[propertyName] = property.OriginalValue;
                                auditEntry.NewValues[propertyName] = property.CurrentValue;
                                auditEntry.ActionName = entry.Entity.ActionName;
                            }
                        }
                        break;

                    case EntityState.Deleted:
                        entry.Entity.DeleteDate = now;
                        entry.Entity.DeleteBy = UserName;
                        entry.Entity.UpdateIpAddress = ipAddress;
                        break;
                }
            }

            if (auditEntries.Any())
            {
                foreach (var entryToSave in auditEntries)
                {
                    ChangeLogs.Add(entryToSave.ToAudit());
                }
            }
        }


        public virtual DbSet<AppSqlCache> AppSqlCache { get; set; }
        public virtual DbSet<AppLogHistory> AppLogHistory { get; set; }
        public virtual DbSet<DashboardViewLog> DashboardViewLog { get; set; }
        /// <summary>
        /// Receives the Audit rows that AuditFields adds during each audited save.
        /// </summary>
        public virtual DbSet<Audit> ChangeLogs { get; set; }
        public virtual DbSet<AdditionalUserSetting> AdditionalUserSetting { get; set; }
        public virtual DbSet<HosDiskTemp> HosDiskTemp { get; set; }
        public virtual DbSet<Entities.WorkTableEntities.UserVisitedPageHistory> UserVisitedPageHistory { get; set; }
        #region Location
        public virtual DbSet<Locations> Locations { get; set; }
        public virtual DbSet<LocationsType> LocationsType { get; set; }
        public virtual DbSet<LocationActivityType> LocationActivityTypes { get; set; }
        public virtual DbSet<LocalApplications> LocalApplications { get; set; }
        public virtual DbSet<LocationDashbordSP> LocationDashbordSP { get; set; }
        public virtual DbSet<LocationRoles> LocationRoles { get; set; }
        public virtual DbSet<LocationUsers> LocationUsers { get; set; }
        #endregion

        #region Reports

        public virtual DbSet<Reports> Reports { get; set; }
        public virtual DbSet<ReportAccess> ReportAccesses { get; set; }
        #endregion
        #region Car
        public virtual DbSet<Car> Cars { get; set; }
        public virtual DbSet<CarType> CarType { get; set; }
        public virtual DbSet<CarDriver> CarDrivers { get; set; }
        #endregion

        #region InternalMessage
        public virtual DbSet<InternalMessage> InternalMessage { get; set; }
        public virtual DbSet<InternalMessageReceiver> InternalMessageReceiver { get; set; }
        public virtual DbSet<InternalMessageFile> InternalMessageFiles { get; set; }
        #endregion

        #region DashbordReport
        public virtual DbSet<DashboardReportCategory> DashboardReportCategories { get; set; }
        #endregion

        #region ReportsData
        public virtual DbSet<ReportsData> ReportsData { get; set; }
        #endregion

        #region VELTEVEXDashboard
        public virtual DbSet<InsuranceDemand> InsuranceDemands { get; set; }
        public virtual DbSet<Deposit> Deposits { get; set; }
        public virtual DbSet<FinancialYear> FinancialYears { get; set; }

        #endregion
        #region FAVA
        public virtual DbSet<FavaPhoneBook> FavaPhoneBook { get; set; }
        public virtual DbSet<AppChangeLog> AppChangeLog { get; set; }
        public virtual DbSet<TrainingFile> TrainingFile { get; set; }
        #endregion
        #region HR
        public virtual DbSet<ActivateFishSalary> ActivateFishSalary { get; set; }
        public virtual DbSet<HrRequest> HrRequest { get; set; }

        #endregion


        #region HIS
        public virtual DbSet<Doctors> Doctors { get; set; }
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



        #region Drugstores
        public virtual DbSet<Entities.Drugstores.PrescriptionSetting> PrescriptionSetting { get; set; }
        public virtual DbSet<Entities.Drugstores.Prescription> Prescriptions { get; set; }
        public virtual DbSet<Entities.Drugstores.PrescriptionDetail> PrescriptionDetails { get; set; }
        public virtual DbSet<Entities.Drugstores.DrugDoc> DrugDoc { get; set; }
        public virtual DbSet<Entities.Drugstores.DrugDocDetails> DrugDocDetails { get; set; }
        public virtual DbSet<Entities.Drugstores.DrugCompany> DrugCompany { get; set; }
        public virtual DbSet<Entities.Drugstores.DrugDosageType> DrugDosageType { get; set; }
        public virtual DbSet<Entities.Drugstores.DrugsRequest> DrugsRequest { get; set; }
        public virtual DbSet<Entities.Drugstores.DrugsRequestDetails> DrugsRequestDetails { get; set; }
        #endregion

        #region Views

        /// <summary>
        /// These view types are also configured in OnModelCreating with HasNoKey and ToView, so
        /// queries through these sets are read-only.
        /// </summary>
        [NotMapped]
        public virtual DbSet<AdmissionView> AdmissionView { get; set; }

        [NotMapped]
        public virtual DbSet<AdmissionViewWithAmountView> AdmissionViewWithAmount { get; set; }

        [NotMapped]
        public virtual DbSet<MasterServicePriceView> MasterServicePriceView { get; set; }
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
        public virtual DbSet<ViewModels.SyncDbViewmodel.SyncDoctorsView> ASyncDoctors { get; set; }
        public virtual DbSet<ViewModels.SyncDbViewmodel.SyncUsersView> ASyncUsers { get; set; }
        public virtual DbSet<ViewModels.SyncDbViewmodel.SyncMasterServiceView> ASyncMasterServiceViews { get; set; }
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
        
        #endregion

        #region Assets

        public virtual DbSet<Entities.AssetsEntities.Goods> Goods { get; set; }
        public virtual DbSet<Entities.AssetsEntities.GoodsCategory> GoodsCategories { get; set; }
        public virtual DbSet<Entities.AssetsEntities.GoodsType> GoodsTypes { get; set; }
        public virtual DbSet<Entities.AssetsEntities.GoodsUnit> GoodsUnits { get; set; }
        public virtual DbSet<Entities.AssetsEntities.AssetsDocuments> AssetsDocuments { get; set; }
        public virtual DbSet<Entities.AssetsEntities.AssetsDocumentsDetails> AssetsDocumentsDetails { get; set; }
        public virtual DbSet<Entities.AssetsEntities.Shops> Shops { get; set; }

        #endregion

        
        #region TorredorEHR
        public virtual DbSet<Entities.TorredorEHRs.OrganizationType> OrganizationType { get; set; }
        public virtual DbSet<Entities.TorredorEHRs.MaxaCoding> MaxaCodings { get; set; }
        public virtual DbSet<Entities.TorredorEHRs.MaxaCodingDetail> MaxaCodingDetails { get; set; }        
        #endregion

        #region CRM
        public virtual DbSet<Entities.CRM.CrmSMS> CrmSMS { get; set; }
        public virtual DbSet<Entities.CRM.CrmCustomer> CrmCustomers { get; set; }
        public virtual DbSet<Entities.CRM.CrmPerson> CrmPersons { get; set; }
        public virtual DbSet<Entities.CRM.BlackListPhoneNumber> BlackListPhoneNumber { get; set; }

        #endregion

        #region Quanoria
        public virtual DbSet<Entities.Quanoria.DeathFormData> DeathFormData { get; set; }
        #endregion

    }
}
