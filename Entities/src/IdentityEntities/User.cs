/*
 * Application user built on ASP.NET Core Identity's IdentityUser with a string key. It is extended
 * with personal details, provider settings, an optional parent location, an extra settings row and
 * navigation collections to many entities that record a user. The custom Identity types UserRole
 * and UserClaim back the Roles and Claims collections.
 */
using Microsoft.AspNetCore.Identity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Entities.AssetsEntities;
using Entities.BaseEntities;
using Entities.HIS;
using Entities.LocationsEntities;
using Entities.WorkTableEntities;
using Entities.Hr;
using Entities.InternalMessenger;
using Entities.Person;
using Entities.CRM;
using Entities.Drugstores;

namespace Entities.IdentityEntities
{
    [Description("مدیریت کاربران")]
    public class User : IdentityUser , IPersonBaseEntitiy, IPupDataEntity<string>
    {
        #region User Info
        public string FirstName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// Not nullable, so a user with no birth date holds DateTime.MinValue.
        /// </summary>
        public DateTime BirthDate { get; set; }
        public string Image { get; set; }
        /// <summary>
        /// Not stored, so it is null on a loaded user until code sets it.
        /// </summary>
        [NotMapped]
        public string PersianBirthDate { get; set; }
        /// <summary>
        /// Not stored: "LastName FirstName", the name the turn lists show for a provider.
        /// </summary>
        [NotMapped]
        public string ProviderName => LastName + " " + FirstName;
        /// <summary>
        /// These timestamps are nullable; null means the moment was never recorded.
        /// </summary>
        public DateTime? RegisterDateTime { get; set; }
        public DateTime? LastVisitDateTime { get; set; }
        public DateTime? LastChangePassWord { get; set; }
        /// <summary>
        /// New users start with IsActive and IsFirstLogin false unless code sets them.
        /// </summary>
        public bool IsActive { get; set; }
        public bool IsFirstLogin { get; set; }
        /// <summary>
        /// Nullable, so null, false and true are three separate states that a check must handle.
        /// </summary>
        public bool? IsResetPasswordByAdmin { get; set; }
        public string NationalCode { get; set; }
        public string FatherName { get; set; }
        public string BirthPlace { get; set; }
        public string Address { get; set; }
        public string HomeTel { get; set; }
        public string TelNo1 { get; set; }
        public MaritalStatus MaritalStatus { get; set; }
        public GenderType Gender { get; set; }
        public EducationLevel EducationLevel { get; set; }
        public AssistType? AssistType { get; set; }
        public string RegisterationNo { get; set; }
        public string Code { get; set; }
        public string Bio { get; set; }
        public DateTime? MarriageDate { get; set; }
        #endregion
        /// <summary>
        /// Nullable; null when no code is stored.
        /// </summary>
        public int? ValidatePhoneCode { get; set; }
        /// <summary>
        /// Not nullable, so a user without a share percentage holds 0.
        /// </summary>
        public decimal ProviderSharePercentage { get; set; }
        /// <summary>
        /// Nullable location id; null means the user has no parent location.
        /// </summary>
        public int? ParentLocationId { get; set; }
        public Locations Locations { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// The kind of user an import made ("Doctor").
        /// </summary>
        public string? Type { get; set; }
        /// <summary>
        /// The user's account in the accounting system, when the user has one.
        /// </summary>
        public Guid? UsreContractorId { get; set; }

        #region HrAttendance
        public Int32? PCPosId { get; set; }
        #endregion

        /// <summary>
        /// MaxLength(100) caps both the column and validation at 100 characters.
        /// </summary>
        [MaxLength(100)]
        public string LastIdentifirer { get; set; }
        /// <summary>
        /// Reference to the extra settings row whose UserId points back at this user.
        /// </summary>
        public AdditionalUserSetting AdditionalUserSetting { get; set; }

        #region
        /// <summary>
        /// Optional link to a single ServicesEventRole through the ServicesEventRoles navigation.
        /// </summary>
        public int? ServicesEventRoleId { get; set; }
        public ServicesEventRole ServicesEventRoles { get; set; }
        #endregion
        #region Navigation
        /// <summary>
        /// UserRole and UserClaim each carry a User navigation back to this class.
        /// </summary>
        public virtual ICollection<UserRole> Roles { get; set; }
        public virtual ICollection<UserClaim> Claims { get; set; }
        public virtual ICollection<LocationUsers> LocationUsers { get; set; }
        public virtual ICollection<LocationsProviderUsers> ProviderLocationsUsers { get; set; }
        public virtual ICollection<AssetsDocuments> AssetsDocuments { get; set; }
        #endregion
        /// <summary>
        /// Admission, ServiceEvent, Cash and BillingAccount refer to users in more than one role:
        /// inserter, updater, and first and second provider. Each role is a separate relationship,
        /// so each one gets its own collection here.
        /// </summary>
        public virtual ICollection<Admission> AdmissionsInserter { get; set; }
        public virtual ICollection<Admission> AdmissionsUpdater { get; set; }
        public virtual ICollection<ServiceEvent> ServiceEventInserter { get; set; }
        public virtual ICollection<ServiceEvent> ServiceEventUpdater { get; set; }
        public virtual ICollection<Admission> AdmissionProvider { get; set; }
        public virtual ICollection<Admission> AdmissionProvider2 { get; set; }
        public virtual ICollection<Doctors> Doctors { get; set; }
        public virtual ICollection<Cash> CashInserter { get; set; }
        public virtual ICollection<BillingAccount> BillingAccountsInserter { get; set; }
        public virtual ICollection<BillingAccount> BillingAccountsUpdater { get; set; }
        public virtual ICollection<Cash> CashUpdater { get; set; }
        public ICollection<ServiceEventProvider> ServiceEventProviders { get; set; }
        public ICollection<InternalMessage> InternalMessages { get; set; }
        public ICollection<InternalMessageReceiver> InternalMessageReceivers { get; set; }
        public ICollection<CarDriver> CarDrivers { get; set; }
        public ICollection<UserVisitedPageHistory> UserVisitedPageHistories { get; set; }
        public ICollection<HrRequest> HrRequest { get; set; }
        public ICollection<ProviderFieldService> ProviderFieldService { get; set; }
        public ICollection<OpAdmission> OpAdmissionProvider1 { get; set; }
        public ICollection<OpAdmission> OpAdmissionProvider2 { get; set; }
        public ICollection<CrmPerson> CrmPerson { get; set; }
        public ICollection<Prescription> PrescriptionRequestUser { get; set; }
        /// <summary>
        /// PupDateTime and PushedDateTime are nullable and start null. BaseTableTraceId and
        /// ClientName have no length limit here.
        /// </summary>
        public DateTime? PupDateTime { get; set; }
        public DateTime? PushedDateTime { get; set; }
        public string BaseTableTraceId { get; set; }
        public string ClientName { get; set; }
    }
}
