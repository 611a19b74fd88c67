/*
 * Locations models the centres and wards of the system as a tree: ParentLocationID and Parent
 * point up, the locations collection points down, and a null parent marks a root. Each location
 * carries bed counts, admission switches, manager details, pay slip database names, SMS settings
 * and collections of related clinical, financial, HR, shop and drugstore records. Most switches
 * are nullable bools, so null must be handled apart from false. LocationData is a minimal row that
 * ties an id to one location.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Entities.HIS;
using Entities.Person;
using Entities.ReportsEntities;
using Entities.VELTEVEXDashboard;
using Entities.AssetsEntities;
using Entities.TorredorEHRs;
using Entities.WorkTableEntities;
using Entities.Hr;
using Entities.CRM;
using Entities.Drugstores;
using Entities.PublicEntities;

namespace Entities.LocationsEntities
{
    [Description("مراکز و بخشها")]
    public class Locations : BaseEntities.BaseEntity
    {
        [Key]
        public int Id { get; set; }

        public string LocationName { get; set; }
        public string IconAddress { get; set; }

        /// <summary>
        /// Nullable, so null means the bed count is unknown rather than zero.
        /// </summary>
        public int? ApprovedBeds { get; set; }
        public int? ActiveBeds { get; set; }

        /// <summary>
        /// Raw bytes in an SQL Server image column; null when no image is stored.
        /// </summary>
        [Column(TypeName = "image")]
        public byte[] Image { get; set; }

        /// <summary>
        /// Admission switches for inpatient, outpatient and under-care patients; null is a third
        /// state beside true and false.
        /// </summary>
        public bool? InPatientAdmit { get; set; }

        public bool? OutPatientAdmit { get; set; }
        public bool? UnderCarePatientAdmit { get; set; }

        /// <summary>
        /// Optional type; null leaves the location without a LocationsType.
        /// </summary>
        [ForeignKey("LocationsType")]
        public int? LocationTypeID { get; set; }
        public LocationsType LocationType { get; set; }
        /// <summary>
        /// Null marks a root location; Parent is the navigation for this key.
        /// </summary>
        [ForeignKey("Parent")]
        public int? ParentLocationID { get; set; }
        public string LocationDisplayName { get; set; }
        #region سیستم دارویی؟
        /// <summary>
        /// Manager and technical manager names, titles, registration and national code are free
        /// strings with no length limit.
        /// </summary>
        public string ManagerName { get; set; }

        public string ManagerTitle { get; set; }

        public string TechnicalManagerFirstName { get; set; }
        public string TechnicalManagerLastName { get; set; }

        public string TechnicalManagerTitle { get; set; }

        public string TechnicalManagerRegisteration { get; set; }

        public string TechnicalManagerNationalCode { get; set; }

        public string ArmyLocationCode { get; set; }

        public string ArmyFileName { get; set; }

        public string ReportsFolder { get; set; }
        #endregion

        /// <summary>
        /// با فعال بودن این فیلد اطلاعات مراجع ایجاد خواهد شد
        /// </summary>
        public bool? EnableSaveRelatedAdmissionInfo { get; set; }

        /// <summary>
        /// نیاز به شماره پذیرش ندارد
        /// </summary>
        public bool? NotNeedRecordNo { get; set; }

        /// <summary>
        /// Nullable per-location switches, so null means the location has no setting.
        /// </summary>
        public bool? IsDisableDoctor { get; set; }
        public bool? EnableSecondProvider { get; set; }

        /// <summary>
        /// Per-location pay slip source, given as a server address, a database name and a procedure
        /// name. This lets each location point at its own pay slip database.
        /// </summary>
        public string FishSalaryServerAddress { get; set; }

        public string FishSalaryDbName { get; set; }

        public string FishSalarySpName { get; set; }

        /// <summary>
        /// Displayed as the SP for rulings and contracts. Like FishSalaryPersonSpName, it is only a
        /// name string.
        /// </summary>
        [Display(Name = "SP حکم و قرارداد")]
        public string Hokm { get; set; }

        public string FishSalaryPersonSpName { get; set; }
        public bool? ShowPatientAddressInServiceList { get; set; }
        public BaseLocationType baseLocationTypes { get; set; }
        public LocationReceptionType? LocationReceptionType { get; set; }
        public WardType? WardType { get; set; }
        public bool? IsSepratedDocuments { get; set; }

        /// <summary>
        /// Kept as a string, so the next record number is not limited to digits.
        /// </summary>
        public string NextRecordNo { get; set; }
        [Description("وضعیت تخت")]
        public BedStatusType? BedStatusType { get; set; }

        /// <summary>
        /// MaxLength(3) caps both the column and validation at three characters.
        /// </summary>
        [MaxLength(3)]
        public string RasaLocationCode { get; set; }

        /// <summary>
        /// کد بخشها برای ثبت در ایران مدارک پزشکی
        /// </summary>
        public BmiLocationCode BmiLocationCode { get; set; }

        #region Parent/Navigation
        /// <summary>
        /// Parent and locations are the up and down links of the location tree.
        /// </summary>
        public virtual Locations Parent { get; set; }
        public virtual ICollection<Locations> locations { get; set; }
        #endregion
        #region جدول و مشخصات پیامکی
        /// <summary>
        /// Not nullable, so a location with no setting holds 0.
        /// </summary>
        public int MaxDayCanGetService { get; set; }
        public SmsProvider SmsProvider { get; set; }

        /// <summary>
        /// The SMS fields cap the server name and phone number at 100 characters, the user name at
        /// 200 and the password at 500.
        /// </summary>
        [MaxLength(100)]
        public string DefaultServerName { get; set; }

        [MaxLength(100)]
        public string SmsPhoneNumber { get; set; }

        [MaxLength(200)]
        public string SmsUserName { get; set; }

        [MaxLength(500)]
        public string SmsPassword { get; set; }
        #endregion
        public bool? EnableAutomaticServiceOnReception { get; set; }

        [Display(Name = "نام و تعداد خدمات دریافتی 'سال جاری' مراجعین سرپایی ")]
        public ShowServiceListOnAdmit? ShowServiceListOnAdmit { get; set; }

        /// <summary>
        /// Displayed as the number of times a cashier receipt may print; null means no value is
        /// set.
        /// </summary>
        [Display(Name = "تعداد دفعات چاپ قبض صندوق")]
        public int? MaxPrintCashierFish { get; set; }
        /// <summary>
        /// DayToShowServiceList, EnableDoctorVisit and DefaultGenderType are nullable, so null
        /// means no per-location setting.
        /// </summary>
        public int? DayToShowServiceList { get; set; }
        public bool? EnableDoctorVisit { get; set; }
        public GenderType? DefaultGenderType { get; set; }
        #region شماره مرکز گردشگری
        /// <summary>
        /// At most 50 characters.
        /// </summary>
        [MaxLength(50)]
        public string StationId { get; set; }
        #endregion

        /// <summary>
        /// The code another HIS knows this centre by (its INFOPROV).
        /// </summary>
        public string? HISPROV { get; set; }

        #region سازمان زیارت
        public QuanoriaLocationType? QuanoriaLocationType { get; set; }
        #endregion

        #region Activity
        /// <summary>
        /// Optional activity type; LocationActivityType.Locations holds the locations on the other
        /// side.
        /// </summary>
        [ForeignKey("LocationActivityType")]
        public int? LocationActivityTypeID { get; set; }

        public LocationActivityType LocationsActivityType { get; set; }
        #endregion

        /// <summary>
        /// Collections of records tied to this location. They are virtual, so lazy-loading proxies
        /// can fill them if the context enables them.
        /// </summary>
        public virtual ICollection<LocationRoles> LocationsRoles { get; set; }
        public virtual ICollection<LocationUsers> LocationUsers { get; set; }
        public virtual ICollection<LocationsProviderUsers> ProviderLocationsUsers { get; set; }
        public virtual ICollection<Admission> Admissions { get; set; }
        public virtual ICollection<AdmissionReason> AdmissionReasons { get; set; }
        public virtual ICollection<HIS.LocationsDoctors> LocationsDoctors { get; set; }
        public virtual ICollection<PatientRecords> PatientRecords { get; set; }
        public virtual ICollection<LocationDashbordSP> LocationDashbordSPs { get; set; }
        public virtual ICollection<InsurersLocations> InsurersLocations { get; set; }
        public virtual ICollection<ReportsData> ReportsData { get; set; }
        public virtual ICollection<InsuranceDemand> InsuranceDamands { get; set; }
        public virtual ICollection<Deposit> Deposits { get; set; }
        public virtual ICollection<Reports> LocationReports { get; set; }
        public virtual ICollection<AssetsDocuments> AssetsDocuments { get; set; }

        #region Shop/Goods
        public virtual ICollection<Shops> Shops { get; set; }
        public virtual ICollection<GoodsCategory> GoodsCategory { get; set; }
        #endregion
        public virtual ICollection<Cash> Cash { get; set; }
        /// <summary>
        /// Year and month entries from ActivateFishSalary for this location.
        /// </summary>
        public virtual ICollection<ActivateFishSalary> ActivateFishSalary { get; set; }
        public virtual ICollection<TurnRatingReception> TurnRatingReception { get; set; }
        public virtual ICollection<SicknessType> SicknessType { get; set; }
        public virtual ICollection<CashPaymentDevice> CashPaymentDevice { get; set; }
        
        #region
        /// <summary>
        /// Optional organization type; null leaves the location without one.
        /// </summary>
        public int? OrganizationTypeId { get; set; }
        public OrganizationType OrganizationType { get; set; }
        #endregion

        #region خدمتگزاران
        public virtual ICollection<DoctorFieldService> DoctorFiledService { get; set; }
        public virtual ICollection<ProviderFieldService> ProviderFieldService { get; set; }
        #endregion

        public virtual ICollection<AdmissionWardDetail> AdmissionWardDetail { get; set; }
        public virtual ICollection<BankBranch> BankBranches { get; set; }
        public virtual ICollection<BankCash> BankCash { get; set; }
        public virtual ICollection<Car> Cars { get; set; }
        public virtual ICollection<AutomaticService> AutomaticServices { get; set; }

        #region
        public virtual ICollection<RoutineService> RoutineService { get; set; }
        public virtual ICollection<CrmSMS> CrmSMS { get; set; }
        #endregion

        #region Hr
        public virtual ICollection<HrRequest> HrRequest { get; set; }
        #endregion


        /// <summary>
        /// User has ParentLocationId and a Locations navigation for its side of the link.
        /// </summary>
        public virtual ICollection<Entities.IdentityEntities.User> Users { get; set; }

        #region Drugstores
        public virtual ICollection<DrugDoc> DrugDocs { get; set; }
        public virtual ICollection<DrugsRequest> DrugsRequest { get; set; }
        public virtual ICollection<PrescriptionSetting> PrescriptionSetting { get; set; }

        #endregion


    }

    /// <summary>
    /// Minimal row keyed by Id that points at one location. LocationId is not nullable, so every
    /// row needs a location.
    /// </summary>
    public class LocationData
    {
        public int Id { get; set; }

        public int LocationId { get; set; }

        public Locations Locations { get; set; }
    }
}
