/*
 * Holds the form models for a Quanoria admission screen. The main model carries patient identity,
 * visit reason, measurement strings and entry fields for services, drugs and paraclinic items,
 * side by side with its service lists. A nursing variant, a narrow edit variant and a per-visit
 * row type sit beside it. Data annotations supply labels and validation, and JsonPropertyName and
 * JsonIgnore decide how each property appears in System.Text.Json. Several identifiers recur with
 * _V, _S or _D suffixes as separate properties, and only the parameterised constructor links any
 * of them: it sets LocationId_D along with LocationId.
 */
using Common;
using Common.Attributes;
using Entities.HIS;
using Entities.Person;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using ViewModels.HIS.Views;


namespace ViewModels.HIS
{
    public class AdmissionQuanoriaViewModel
    {
        /// <summary>
        /// Starts all three service lists empty so a view can enumerate them without null checks.
        /// LastAdmissions and the Consumer* lists stay null until the caller assigns them.
        /// </summary>
        public AdmissionQuanoriaViewModel()
        {
            HistoryServicePerformed = new List<ServicesPerformedCount>();
            ServicesPerformed = new List<ServicesPerformedCount>();
            DrugPerformed = new List<ServicesPerformedCount>();
        }
        /// <summary>
        /// Both LocationId and LocationId_D receive locationId. HistoryServicePerformed keeps the
        /// caller's list object itself, while ServicesPerformed and DrugPerformed each get a new
        /// List built from it, so adding to or removing from the current lists leaves the history
        /// list unchanged. For example, a history of 3 entries gives three lists of 3 entries each,
        /// and a null history gives three separate empty lists.
        /// </summary>
        public AdmissionQuanoriaViewModel(int locationId, List<ServicesPerformedCount> serviceHistory = null, bool isAdmitNurse = false)
        {
            LocationId = locationId;
            LocationId_D = locationId;
            HistoryServicePerformed = serviceHistory ?? new List<ServicesPerformedCount>();
            ServicesPerformed = serviceHistory != null ? new List<ServicesPerformedCount>(serviceHistory) : new List<ServicesPerformedCount>();
            DrugPerformed = serviceHistory != null ? new List<ServicesPerformedCount>(serviceHistory) : new List<ServicesPerformedCount>();
            IsAdmitNurse = isAdmitNurse;
        }

        [Display(Name = "شناسه پذیرش")]
        [JsonPropertyName("شناسه")]
        public long AdmissionId { get; set; }

        /// <summary>
        /// The format check comes from NationalCodeAttribute, not from this class.
        /// </summary>
        [Display(Name = "کد ملی")]
        [NationalCodeAttribute]
        [JsonPropertyName("NationalCode")]
        public string NationalCode { get; set; }

        [Display(Name = "نام بیمار")]
        [JsonPropertyName("FullName")]
        public string FullName { get; set; }

        /// <summary>
        /// Required rejects a null or empty name and MaxLength rejects more than 50 characters,
        /// each with its own message. The _V name fields below keep only the length limit.
        /// </summary>
        [Display(Name = "نام")]
        [JsonPropertyName("نام")]
        [MaxLength(50)]
        [Required(ErrorMessage = "لطفا نام را ثبت نمایید")]
        public string FirstName { get; set; }

        [Display(Name = "نام خانوادگی")]
        [JsonPropertyName("نام خانوادگی")]
        [MaxLength(50)]
        [Required(ErrorMessage = "لطفا نام خانوادگی را ثبت نمایید")]
        public string LastName { get; set; }

        [Display(Name = "تلفن همراه")]
        [JsonPropertyName("تلفن همراه")]
        public string PhoneNumber { get; set; }

        [Display(Name = "سن")]
        [JsonPropertyName("سن")]
        public string Age { get; set; }

        /// <summary>
        /// Nullable, so null means nothing was chosen. JsonIgnore keeps it out of JSON both when
        /// reading and when writing.
        /// </summary>
        [Display(Name = "جنسیت")]
        [JsonIgnore]
        public GenderType? Gender { get; set; }

        [Display(Name = "تاریخ تولد")]
        [JsonPropertyName("تاریخ تولد")]
        public string PersianBirthDate { get; set; }

        [Display(Name = "نام بیمار ناشناس")]
        [JsonPropertyName("UnknownPatientName")]
        [JsonIgnore]
        public string UnknownPatientName { get; set; }

        [Display(Name = "نام بیمار ناشناس")]
        [JsonPropertyName("AdmissionDescription")]
        [JsonIgnore]
        public string AdmissionDescription { get; set; }

        /// <summary>
        /// RequiredAttribute accepts any int because a non-nullable int is never null. The Range
        /// starting at 1 is what rejects the default 0, so validation passes only once a real
        /// patient id has been set.
        /// </summary>
        [Display(Name = "کد بیمار")]
        [Required(ErrorMessage = "بیمار شناسایی نشد")]
        [Range(1, int.MaxValue, ErrorMessage = "کد ملی + Enter")]

        [JsonPropertyName("PatientID")]
        public int PatientId { get; set; }

        [Display(Name = "مکان مراجعه")]
        [JsonPropertyName("LocationID")]
        public int LocationId { get; set; }

        [Display(Name = "پزشک")]
        [JsonPropertyName("DoctorId")]
        public int DoctorId { get; set; }

        [Display(Name = "پرستار")]
        [JsonIgnore]
        public string ProviderId { get; set; }

        /// <summary>
        /// Nullable and without Required here, so an unselected reason passes validation in this
        /// model, unlike the nursing and edit models below.
        /// </summary>
        [Display(Name = "علت مراجعه")]
        public int? ReasonId { get; set; }
        public string ReasonName { get; set; }
        public bool EditMode { get; set; }
        public bool IsAdmitNurse { get; set; }
        /// <summary>
        /// The _V fields are separate properties from the unsuffixed identity fields, and nothing
        /// in this class keeps the two groups in step.
        /// </summary>
        [Display(Name = "شناسه پذیرش")]
        [JsonPropertyName("شناسه")]
        public long AdmissionId_V { get; set; }
        public int PatientId_V { get; set; }
        public int DoctorId_V { get; set; }

        public int ReasonId_V { get; set; }
        public string NationalCode_V { get; set; }
        public string FullName_V { get; set; }

        [Display(Name = "نام")]
        [JsonPropertyName("نام")]
        [MaxLength(50)]
        public string FirstName_V { get; set; }

        [Display(Name = "نام خانوادگی")]
        [JsonPropertyName("نام خانوادگی")]
        [MaxLength(50)]
        public string LastName_V { get; set; }

        [MaxLength(500)]
        [Display(Name = "شرح حال ")]
        [JsonPropertyName("InitialBiography")]
        public string InitialBiography { get; set; }
        /// <summary>
        /// Sys, Dis, PulseRate and BS carry no validation attributes, so whatever text is posted is
        /// kept as is, including null or empty values.
        /// </summary>
        public string Sys { get; set; }
        public string Dis { get; set; }
        public string PulseRate { get; set; }
        public string BS { get; set; }

        [Display(Name = "شناسه پذیرش")]
        [JsonPropertyName("شناسه")]
        public long AdmissionId_S { get; set; }

        [Display(Name = "دسته خدمت")]
        [JsonIgnore]
        public int SubCategoryId { get; set; }

        /// <summary>
        /// Qty is decimal, so a fractional quantity such as 0.5 binds without rounding. No Range is
        /// set, so zero or negative quantities also pass validation.
        /// </summary>
        [Display(Name = "تعداد")]
        [JsonPropertyName("تعداد")]
        public decimal Qty { get; set; }

        [Display(Name = "نام خدمت")]
        [JsonPropertyName("ش-خدمت")]
        public long MasterServiceId { get; set; }

        [Display(Name = "شناسه پذیرش")]
        [JsonPropertyName("شناسه")]
        public long AdmissionId_D { get; set; }

        /// <summary>
        /// The parameterised constructor sets this together with LocationId; the default
        /// constructor leaves both at 0.
        /// </summary>
        public int LocationId_D { get; set; }
        public int PatientId_D { get; set; }
        [Display(Name = "نحوه مصرف")]
        [JsonIgnore]
        public int DrugDosageTypeId { get; set; }
        [Display(Name = "دستور مصرف")]
        [JsonIgnore]
        public string DrugOrder { get; set; }
        [Display(Name = "دسته")]
        [JsonIgnore]
        public int DrugCategoryId { get; set; }

        [Display(Name = "تعداد")]
        [JsonPropertyName("تعداد")]
        public decimal DrugQty { get; set; }

        [Display(Name = "نام دارو")]
        [JsonPropertyName("نام دارو")]
        public long DrugId { get; set; }


        [Display(Name = "دسته پاراکلینیک")]
        [JsonIgnore]
        public int ParaClinicCategoryId { get; set; }

        [Display(Name = "تعداد")]
        [JsonPropertyName("تعداد")]
        public decimal ParaClinicQty { get; set; }

        [JsonPropertyName("نام دارو")]
        public long ParaClinicId { get; set; }

        [JsonPropertyName("Fever")]
        public string Fever { get; set; }

        /// <summary>
        /// The Last* fields match the current measurement fields one for one as separate strings,
        /// and nothing in this class fills them.
        /// </summary>
        [JsonPropertyName("Fever")]
        public string LastDis { get; set; }
        public string LastSys { get; set; }
        public string LastBs { get; set; }
        public string LastPulse { get; set; }
        public string LastFever { get; set; }

        public bool DoctorVisit { get; set; }

        //خدمات و تجهیرات مصرف شده قبلی
        public List<ServicesPerformedCount> HistoryServicePerformed { get; set; }

        //خدمات و تجهیرات مصرف شده فعلی
        public List<ServicesPerformedCount> ServicesPerformed { get; set; }

        //داوری مصرف شده فعلی
        public List<ServicesPerformedCount> DrugPerformed { get; set; }

        public List<LastAdmissionViewModel> LastAdmissions { get; set; }

        /// <summary>
        /// The initializer runs before either constructor body, so this is true in every new
        /// instance until a caller sets it false.
        /// </summary>
        public bool ShowServicePerformed { get; set; } = true;

        public List<ConsumerAdmissionReason> ConsumerAdmissionReason { get; set; }

        public List<ConsumerServicesView> ConsumerDrugView { get; set; }

        public List<ConsumerServicesView> ConsumerServicesView { get; set; }
    }

    /// <summary>
    /// One entry of LastAdmissions. It holds the same biography and measurement fields as the
    /// admission model plus PersianVisitDate as text, and carries no ids of its own.
    /// </summary>
    public class LastAdmissionViewModel
    {
        [MaxLength(500)]
        [Display(Name = "شرح حال ")]
        [JsonPropertyName("InitialBiography")]
        public string InitialBiography { get; set; }
        public string Sys { get; set; }
        public string Dis { get; set; }
        public string PulseRate { get; set; }
        public string BS { get; set; }

        [JsonPropertyName("Fever")]
        public string Fever { get; set; }
        public string PersianVisitDate { get; set; }
    }

    public class AdmissionQuanoriaNursingViewModel
    {
        /// <summary>
        /// Only this constructor creates ServicesPerformed. The two location constructors leave it
        /// null, so code that uses them must assign the list before adding to it.
        /// </summary>
        public AdmissionQuanoriaNursingViewModel()
        {
            ServicesPerformed = new List<ServicesPerformedCount>();
        }
        public AdmissionQuanoriaNursingViewModel(int locationId)
        {
            LocationId = locationId;
        }
        /// <summary>
        /// Stores admissionId in Id only. AdmissionId and AdmissionId_V are independent properties
        /// and stay at 0.
        /// </summary>
        public AdmissionQuanoriaNursingViewModel(int locationId, long admissionId)
        {
            LocationId = locationId;
            Id = admissionId;
        }

        [Display(Name = "شناسه پذیرش")]
        [JsonPropertyName("شناسه")]
        public long Id { get; set; }

        [Display(Name = "شناسه پذیرش")]
        [JsonPropertyName("AdmissionId")]
        public long AdmissionId { get; set; }

        [Display(Name = "شناسه پذیرش")]
        [JsonPropertyName("AdmissionId_V")]
        public long AdmissionId_V { get; set; }

        [Display(Name = "کد ملی")]
        [NationalCodeAttribute]
        [JsonPropertyName("NationalCode")]
        public string NationalCode { get; set; }

        [Display(Name = "نام")]
        [JsonPropertyName("نام")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [MaxLength(50)]
        public string FirstName { get; set; }

        [Display(Name = "نام خانوادگی")]
        [JsonPropertyName("نام خانوادگی")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [MaxLength(50)]
        public string LastName { get; set; }

        [Display(Name = "نام")]
        [JsonPropertyName("نام")]
        public string FullName { get; set; }

        [Display(Name = "تاریخ تولد")]
        [JsonPropertyName("تاریخ تولد")]
        public string PersianBirthDate { get; set; }

        /// <summary>
        /// Unlike Gender in the admission model, this one is non-nullable, so an unset value is the
        /// enum's zero member rather than null. It is excluded from JSON.
        /// </summary>
        [Display(Name = "جنسیت")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [JsonIgnore]
        public GenderType Gender { get; set; }

        [Display(Name = "تلفن همراه")]
        [JsonPropertyName("تلفن همراه")]
        public string PhoneNumber { get; set; }

        [Display(Name = "سن")]
        [JsonPropertyName("سن")]
        public string Age { get; set; }

        [Display(Name = "کد بیمار")]
        [Required(ErrorMessage = "بیمار شناسایی نشد")]
        [Range(1, int.MaxValue, ErrorMessage = "کد ملی + Enter")]
        [JsonPropertyName("PatientID")]
        public int PatientId { get; set; }

        [Display(Name = "مکان مراجعه")]
        [JsonPropertyName("LocationID")]
        public int LocationId { get; set; }

        [Display(Name = "پرستار")]
        [JsonIgnore]
        public string ProviderName { get; set; }

        [Display(Name = "پرستار")]
        [JsonIgnore]
        public string ProviderId { get; set; }

        /// <summary>
        /// Required on a nullable int rejects null, so this model fails validation until a reason
        /// is chosen.
        /// </summary>
        [Display(Name = "علت مراجعه")]
        [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
        public int? ReasonId { get; set; }

        [MaxLength(500)]
        [Display(Name = "شرح حال اولیه")]
        [JsonPropertyName("InitialBiography")]
        public string InitialBiography { get; set; }

        [Display(Name = "دسته خدمت")]
        [JsonIgnore]
        public int SubCategoryId { get; set; }

        [Display(Name = "تعداد")]
        [JsonPropertyName("تعداد")]
        public decimal Qty { get; set; }

        [Display(Name = "نام خدمت")]
        [JsonPropertyName("ش-خدمت")]
        public long MasterServiceId { get; set; }

        public List<ServicesPerformedCount> ServicesPerformed { get; set; }
        public List<ConsumerServicesView> ConsumerServicesView { get; set; }
    }
    /// <summary>
    /// Edit form reduced to admission id, display name, doctor, reason and location. ReasonId's
    /// Required rejects null, while DoctorId's Required accepts any int, including 0, because an
    /// int is never null.
    /// </summary>
    public class EditQuanoriaReceptionViewmodel
    {
        [Display(Name = "شناسه پذیرش")]
        [JsonPropertyName("شناسه")]
        public long AdmissionId { get; set; }

        [Display(Name = "نام بیمار")]
        [JsonPropertyName("FullName")]
        public string FullName { get; set; }

        [Display(Name = "پزشک")]
        [JsonPropertyName("DoctorId")]
        [Required]
        public int DoctorId { get; set; }

        [Display(Name = "علت مراجعه")]
        [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
        public int? ReasonId { get; set; }

        [Display(Name = "مکان مراجعه")]
        [JsonPropertyName("LocationID")]
        public int LocationId { get; set; }
    }
}
