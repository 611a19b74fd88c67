/*
 * Holds the data that admission, billing account, cashier, cash movement, cash discount, receipt
 * and service quantity screens pass around, as plain property bags with no methods.
 * DataAnnotations attributes give each property its display label and the rules that model
 * validation enforces. System.Text.Json attributes fix the JSON keys, many of them Persian, and
 * keep several enum members out of JSON. Where an enum is dropped, a separate string property
 * carries a text form under its own key, and nothing in these classes keeps the two in step. The
 * types share no state and need no call order; keys such as AdmissionId, BillingAccountId and
 * LocationId are plain copies in each.
 */
using Common.Attributes;
using Entities.HIS;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Entities.Person;
using ViewModels.CommonViewModels;

namespace ViewModels.HIS
{
    /// <summary>
    /// پذیرش
    /// </summary>
    public class QuanoriaAdmissionWithService
    {
        /// <summary>
        /// An int is never null, so Required is always met here. The Range check is what turns away
        /// the default 0 and any negative value, and it reports the Range message rather than the
        /// Required one.
        /// </summary>
        [Display(Name = "کد بیمار")]
        [Required(ErrorMessage = "بیمار شناسایی نشد")]
        [Range(1, int.MaxValue, ErrorMessage = "کد ملی + Enter")]
        [JsonPropertyName("شناسه بیمار")]
        public int PatientId { get; set; }

        /// <summary>
        /// Required rejects null, empty and whitespace-only text. The JSON key is the Persian label
        /// here, whereas the billing, cashier and receipt models below send this value as
        /// "NationalCode".
        /// </summary>
        [Display(Name = "کد ملی")]
        [JsonPropertyName("کد ملی")]
        [NationalCode]
        [Required(ErrorMessage = "کد ملی را بدون خط و فاصله وارد نمایید")]
        public string NationalCode { get; set; }

        /// <summary>
        /// Neither name field below is required, so an admission can carry a known patient's full
        /// name, an unknown-patient label, both or neither.
        /// </summary>
        [Display(Name = "نام بیمار")]
        [JsonPropertyName("نام بیمار")]
        public string FullName { get; set; }

        [Display(Name = "بیمار ناشناس")]
        [JsonPropertyName("بیمار ناشناس")]
        public string UnknownPatientName { get; set; }

        /// <summary>
        /// JsonIgnore keeps Gender out of JSON both ways, so a JSON body never sets it and output
        /// never shows it. DataAnnotations validation does not read JSON attributes, so it still
        /// checks the field.
        /// </summary>
        [Display(Name = "جنسیت")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [JsonIgnore]
        public GenderType Gender { get; set; }

        /// <summary>
        /// The explicit name matches the C# name, so the key stays exactly "LocationId" even when
        /// serializer options apply a naming policy such as camel case.
        /// </summary>
        [Display(Name = "مکان مراجعه")]//Clinic In Hospital or Visit From Hospital
        [JsonPropertyName("LocationId")]
        public int LocationId { get; set; }

        /// <summary>
        /// It is JSON-ignored and has no validation, so it stays 0 unless code on the server sets
        /// it.
        /// </summary>
        [JsonIgnore]
        public int ParentLocationId { get; set; }

        /// <summary>
        /// Like ParentLocationId, this is hidden from JSON and unvalidated, so its default is 0.
        /// </summary>
        [Display(Name = "پزشک ")]
        [JsonIgnore]
        public int DoctorId { get; set; }

        /// <summary>
        /// ProviderId is a string, so Required here does reject null, empty or blank values, unlike
        /// on the int fields. It has no JSON attribute and serializes under its C# name.
        /// </summary>
        [Display(Name = "کارشناس / راننده")]
        [Required(ErrorMessage = "کارشناس ؟؟")]
        public string ProviderId { get; set; }

        /// <summary>
        /// Because the int is nullable, Required can tell "nothing chosen" (null) from a chosen id.
        /// A chosen value of 0 still passes.
        /// </summary>
        [Display(Name = "علت مراجعه")]
        [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
        public int? ReasonID { get; set; }

        //مراجعه کننده
        [Display(Name = "نام")]
        [JsonPropertyName("نام")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [MinLength(2)]
        [MaxLength(50)]
        public string FirstName { get; set; }

        /// <summary>
        /// Both name fields are required and must be 2 to 50 characters long. For example, "A"
        /// fails MinLength and a 51-character name fails MaxLength. Null fails only through
        /// Required, because the length attributes let null pass.
        /// </summary>
        [Display(Name = "نام خانوادگی")]
        [JsonPropertyName("نام خانوادگی")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [MinLength(2)]
        [MaxLength(50)]
        public string LastName { get; set; }

        /// <summary>
        /// It is JSON-ignored and unvalidated; only MasterServiceId below is required.
        /// </summary>
        [Display(Name = "دسته خدمت")]
        [JsonIgnore]
        public int SubCategoryID { get; set; }

        /// <summary>
        /// With an int lower bound and a long upper bound, RangeAttribute uses its double overload,
        /// so the comparison is done in double: 0 fails and 1 passes. A long is never null, so the
        /// rejection of an unselected service comes from the Range check.
        /// </summary>
        [Display(Name = "نام خدمت")]
        [JsonPropertyName("MasterServiceId")]
        [Required(ErrorMessage = "خدمت را انتخاب نمایید")]
        [Range(1, long.MaxValue)]
        public long MasterServiceId { get; set; }

        /// <summary>
        /// This list has no JSON attribute, so it serializes as "MSID".
        /// </summary>
        public List<long> MSID { get; set; }

        /// <summary>
        /// Range(1, int.MaxValue) uses RangeAttribute's int overload, so the decimal is converted
        /// to int before comparing. For example, 2.5 passes, 0 fails, and 0.4 rounds to 0 and fails
        /// too.
        /// </summary>
        [Display(Name = "تعداد")]
        [JsonPropertyName("تعداد")]
        [Required(ErrorMessage = "تعداد ؟")]
        [Range(1, int.MaxValue)]
        public decimal Qty { get; set; }

        /// <summary>
        /// There is no length or Required rule, so null and text of any length pass validation.
        /// </summary>
        [Display(Name = "توضیحات")]
        [JsonPropertyName("توضیحات")]
        public string AdmissionDescription { get; set; }

        /// <summary>
        /// These four strings carry no attributes. They serialize under their C# names and accept
        /// null or any text.
        /// </summary>
        public string Sys { get; set; }
        public string Dis { get; set; }
        public string PulseRate { get; set; }
        public string BS { get; set; }

    }







    /// <summary>
    /// Summarizes one billing account: the ids that tie it to an admission and a service event, the
    /// patient and location, and the money totals with the insurer shares and caps. It has no
    /// validation attributes, so every value passes model validation, including zero or negative
    /// amounts.
    /// </summary>
    public class BillingAccountViewmodel
    {
        #region User Fileds

        [JsonPropertyName("AdmissionId")]
        public long AdmissionId { get; set; }

        [JsonPropertyName("BillingAccountId")]
        public long BillingAccountId { get; set; }

        [JsonPropertyName("ServiceEventId")]
        public long ServiceEventId { get; set; }

        [Display(Name = "نام بیمار")]
        [JsonPropertyName("FullName")]
        public string FullName { get; set; }

        [JsonPropertyName("NationalCode")]
        public string NationalCode { get; set; }

        [Display(Name = "نام بیمار ")]
        [JsonPropertyName("FirstName")]
        public string FirstName { get; set; }

        [Display(Name = "نام خانوادگی ")]
        [JsonPropertyName("LastName")]
        public string LastName { get; set; }

        [Display(Name = "مکان مراجعه")]
        [JsonPropertyName("LocationName")]
        public string LocationName { get; set; }

        [Display(Name = "مکان مراجعه")]
        [JsonPropertyName("LocationId")]
        public int LocationId { get; set; }

        /// <summary>
        /// The JSON keys drop the trailing s: PayAmounts is written as "PayAmount" and PaidAmounts
        /// as "PaidAmount". These are the same keys CashReceiptViewmodel uses for its own
        /// properties.
        /// </summary>
        [Display(Name = "قابل پرداخت ها/بدهکار")]
        [JsonPropertyName("PayAmount")]
        public decimal PayAmounts { get; set; }

        [Display(Name = "پرداختی ها/بستانکار")]
        [JsonPropertyName("PaidAmount")]
        public decimal PaidAmounts { get; set; }

        /// <summary>
        /// The insurer shares, TotalAmount and Mandeh are each set independently; this class
        /// enforces no relationship among them.
        /// </summary>
        [Display(Name = "")]
        [JsonPropertyName("Insurer1TotalAmount")]
        public decimal Insurer1TotalAmount { get; set; }

        [Display(Name = "")]
        [JsonPropertyName("Insurer1ShareAmount")]
        public decimal Insurer1ShareAmount { get; set; }

        [Display(Name = "")]
        [JsonPropertyName("Insurer2ShareAmount")]
        public decimal Insurer2ShareAmount { get; set; }

        [Display(Name = "")]
        [JsonPropertyName("TotalAmount")]
        public decimal TotalAmount { get; set; }

        [Display(Name = "مانده")]
        [JsonPropertyName("Mandeh")]
        public decimal Mandeh { get; set; }

        /// <summary>
        /// Discount, refund and the two claim numbers use Persian JSON keys while the rest of this
        /// class uses English ones, so clients must read both kinds of key.
        /// </summary>
        [Display(Name = "تخفیف")]
        [JsonPropertyName("تخفیف")]
        public decimal DiscountAmounts { get; set; }

        [Display(Name = "بازپرداخت")]
        [JsonPropertyName("بازپرداخت")]
        public decimal RefundAmount { get; set; }

        [Display(Name = "شماره پرونده بیمه پایه")]
        [JsonPropertyName("شماره پرونده بیمه پایه")]
        public string Insurer1ClaimNumber { get; set; }

        [Display(Name = "شماره پرونده بیمه مکمل")]
        [JsonPropertyName("شماره پرونده بیمه مکمل")]
        public string Insurer2ClaimNumber { get; set; }

        /// <summary>
        /// Null is written as JSON null and stays distinct from a cap of 0.
        /// </summary>
        [Display(Name = "سقف بیمه 1")]
        [JsonPropertyName("MaxCreditInsurer1")]
        public decimal? MaxCreditInsurer1 { get; set; }

        [Display(Name = "سقف بیمه 2")]
        [JsonPropertyName("MaxCreditInsurer2")]
        public decimal? MaxCreditInsurer2 { get; set; }

        #endregion
        /// <summary>
        /// Neither service type has a JSON attribute, so both serialize under their C# names. As
        /// enums they are written as numbers unless the serializer options add a string enum
        /// converter.
        /// </summary>
        public InsuranceWebServiceType Insurer1ServiceType { get; set; }
        public InsuranceWebServiceType Insurer2ServiceType { get; set; }


    }






    /// <summary>
    /// Describes one cashier row for recording a cash operation against an admission: operation and
    /// payment type, location, account, patient, balances, users and insurer claim numbers.
    /// Required marks the operation type, admission id and the debit, credit and balance amounts.
    /// Because all of these are value types, Required is met even at their defaults.
    /// </summary>
    public class CashierViewmodel : CommonViewmodel
    {
        #region user Field

        public bool IsDone { get; set; }

        public string PrintAction { get; set; }

        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        /// <summary>
        /// JSON clients see this value under the key "Id", not "CashId".
        /// </summary>
        [Display(Name = "شناسه صندوق")]
        [JsonPropertyName("Id")]
        public long CashId { get; set; }

        [Display(Name = "شماره صندوق")]
        [JsonPropertyName("شماره صندوق")]
        public int CashNo { get; set; }

        /// <summary>
        /// The enum stays out of JSON, and the lowercase cashOperationType string below carries the
        /// operation under a Persian key. The two properties differ only in case, which C# allows,
        /// and have separate storage, so setting one leaves the other unchanged.
        /// </summary>
        [Display(Name = "نوع عملیات")]
        [JsonIgnore]
        [Required]
        public CashOperationType CashOperationType { get; set; }

        [Display(Name = "نوع عملیات")]
        [JsonPropertyName("نوع عملیات")]
        public string cashOperationType { get; set; }

        /// <summary>
        /// Like the operation type, the PaymentType enum is kept out of JSON, and the lowercase
        /// paymentType string carries its text.
        /// </summary>
        [Display(Name = "نوع پرداخت")]
        [JsonPropertyName("PaymentType")]
        [JsonIgnore]
        public PaymentType PaymentType { get; set; }

        [Display(Name = "نوع پرداخت")]
        [JsonPropertyName("نوع پرداخت")]
        public string paymentType { get; set; }

        [Display(Name = "قسمت")]
        [JsonPropertyName("LocationId")]
        public int LocationId { get; set; }

        [Display(Name = "نام قسمت")]
        [JsonPropertyName("LocationName")]
        public string LocationName { get; set; }

        /// <summary>
        /// The same account id travels under a Persian key here but under "BillingAccountId" in
        /// BillingAccountViewmodel and CashReceiptViewmodel.
        /// </summary>
        [Display(Name = "شناسه حساب")]
        [JsonPropertyName("شناسه حساب")]
        public long BillingAccountId { get; set; }

        [Display(Name = "شناسه مراجعه")]
        [JsonPropertyName("AdmissionId")]
        [Required]
        public long AdmissionId { get; set; }

        [Display(Name = "نام بیمار ")]
        [JsonPropertyName("نام بیمار")]
        public string FullName { get; set; }

        [Display(Name = "کد ملی")]
        [JsonPropertyName("NationalCode")]
        public string NationalCode { get; set; }

        /// <summary>
        /// For non-nullable decimals, Required is always met because 0 counts as a value. Any
        /// amount, negative included, passes.
        /// </summary>
        [Display(Name = "قابل پرداخت ها/بدهکار")]
        [JsonPropertyName("بدهکار")]
        [Required]
        public decimal PayAmounts { get; set; }

        [Display(Name = "پرداختی ها/بستانکار")]
        [JsonPropertyName("بستانکار")]
        [Required]
        public decimal PaidAmounts { get; set; }

        [Display(Name = "تخفیف")]
        [JsonPropertyName("تخفیف")]
        public decimal DiscountAmounts { get; set; }

        [Display(Name = "مانده")]
        [JsonPropertyName("مانده")]
        [Required]
        public decimal Mandeh { get; set; }

        /// <summary>
        /// It is held apart from Mandeh, and this class computes neither value.
        /// </summary>
        [Display(Name = "کل مانده ")]
        [JsonPropertyName("کل مانده")]
        public decimal MandehTotal { get; set; }

        [Display(Name = "تاریخ مراجعه")]
        [JsonPropertyName("مراجعه")]
        public string PersianDateIn { get; set; }

        [JsonPropertyName("Users")]
        public string AdmisssionUser { get; set; }

        /// <summary>
        /// PaymentTypes is a plain string, separate from both the PaymentType enum and the
        /// paymentType text.
        /// </summary>
        [JsonPropertyName("PaymentTypes")]
        public string PaymentTypes { get; set; }

        [JsonPropertyName("صندوق")]
        public string CashierUser { get; set; }

        public int PCPosId { get; set; }

        [Display(Name = "بازپرداخت")]
        [JsonPropertyName("بازپرداخت")]
        public decimal Refund { get; set; }

        /// <summary>
        /// Card number and RRN are neither written to nor read from JSON, so responses built from
        /// this class never carry them. CashReceiptViewmodel, by contrast, serializes its CardNo
        /// and RRN.
        /// </summary>
        [JsonPropertyName("BankCardNo")]
        [JsonIgnore]
        public string BankCardNo { get; set; }
        [JsonPropertyName("RRN")]
        [JsonIgnore]
        public string RRN { get; set; }

        [Display(Name = "شماره پرونده بیمه پایه")]
        [JsonPropertyName("شماره پرونده بیمه پایه")]
        public string Insurer1ClaimNumber { get; set; }

        [Display(Name = "شماره پرونده بیمه مکمل")]
        [JsonPropertyName("شماره پرونده بیمه مکمل")]
        public string Insurer2ClaimNumber { get; set; }

        #endregion

        public InsuranceWebServiceType Insurer1ServiceType { get; set; }
        public InsuranceWebServiceType Insurer2ServiceType { get; set; }

    }





    /// <summary>
    /// Records a single cash movement: amount, operation type, location, and the account and
    /// admission it belongs to. It has no validation attributes. Every JSON key except "Id" is
    /// Persian, including LocationId, which the other models send as "LocationId".
    /// </summary>
    public class CashViewmodel : CommonViewmodel
    {
        #region user Field

        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        [Display(Name = "شناسه صندوق")]
        [JsonPropertyName("Id")]
        public long CashId { get; set; }

        [Display(Name = "شماره صندوق")]
        [JsonPropertyName("شماره صندوق")]
        public int CashNo { get; set; }

        [Display(Name = "مبلغ")]
        [JsonPropertyName("مبلغ")]
        public decimal Amount { get; set; }

        /// <summary>
        /// PayType is a CashOperationType, not a PaymentType. It is kept out of JSON, and payType
        /// carries its text under a Persian key.
        /// </summary>
        [Display(Name = "نوع عملیات")]
        [JsonIgnore]
        public CashOperationType PayType { get; set; }

        [Display(Name = "نوع عملیات")]
        [JsonPropertyName("نوع عملیات")]
        public string payType { get; set; }

        [Display(Name = "قسمت")]
        [JsonPropertyName("قسمت")]
        public int LocationId { get; set; }

        [Display(Name = "نام قسمت")]
        [JsonPropertyName("نام قسمت")]
        public string LocationName { get; set; }

        [Display(Name = "شناسه حساب")]
        [JsonPropertyName("شناسه حساب")]
        public long BillingAccountId { get; set; }

        [Display(Name = "شناسه مراجعه")]
        [JsonPropertyName("شناسه مراجعه")]
        public long AdmissionId { get; set; }

        [Display(Name = "نام بیمار ")]
        [JsonPropertyName("نام بیمار")]
        public string FullName { get; set; }

        [Display(Name = "شماره پرونده رسا")]
        [JsonPropertyName("شماره پرونده رسا")]
        public string RasaClaimNumber { get; set; }

        #endregion
    }





    /// <summary>
    /// Describes a discount on an admission's account: the balances, the discount type, and who
    /// created and last edited it and when. The timestamps are held as strings, so no date parsing
    /// happens in this class.
    /// </summary>
    public class CashierDiscountViewmodel : CommonViewmodel
    {
        #region user Field

        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        [Display(Name = "قسمت")]
        [JsonPropertyName("LocationId")]
        public int LocationId { get; set; }

        [Display(Name = "نام قسمت")]
        [JsonPropertyName("LocationName")]
        public string LocationName { get; set; }

        /// <summary>
        /// The display label names this as the account identifier, and it serializes as "Id"; this
        /// class has no separate BillingAccountId.
        /// </summary>
        [Display(Name = "شناسه حساب")]
        [JsonPropertyName("Id")]
        public long Id { get; set; }

        [Display(Name = "شناسه مراجعه")]
        [JsonPropertyName("AdmissionId")]
        [Required]
        public long AdmissionId { get; set; }

        [Display(Name = "نام بیمار ")]
        [JsonPropertyName("نام بیمار")]
        public string FullName { get; set; }

        [Display(Name = "کد ملی")]
        [JsonPropertyName("NationalCode")]
        public string NationalCode { get; set; }

        [Display(Name = "قابل پرداخت ها/بدهکار")]
        [JsonPropertyName("بدهکار")]
        [Required]
        public decimal PayAmounts { get; set; }

        [Display(Name = "پرداختی ها/بستانکار")]
        [JsonPropertyName("بستانکار")]
        [Required]
        public decimal PaidAmounts { get; set; }

        [Display(Name = "تخفیف")]
        [JsonPropertyName("تخفیف")]
        public decimal DiscountAmounts { get; set; }

        [Display(Name = "مانده")]
        [JsonPropertyName("مانده")]
        [Required]
        public decimal Mandeh { get; set; }

        [Display(Name = "تاریخ مراجعه")]
        [JsonPropertyName("PersianDateIn")]
        public string PersianDateIn { get; set; }

        /// <summary>
        /// The type id has no Range rule, so 0 passes validation.
        /// </summary>
        [Display(Name = "نوع تخفیف")]
        [JsonPropertyName("نوع تخفیف")]
        public int CashDiscountTypeId { get; set; }

        [Display(Name = "ایجادکننده")]
        [JsonPropertyName("InsertBy")]
        public string InsertBy { get; set; }

        [Display(Name = "ویرایش کننده")]
        [JsonPropertyName("UpdateBy")]
        public string UpdateBy { get; set; }

        [Display(Name = "زمان ایجاد")]
        [JsonPropertyName("PersianInsertDate")]
        public string PersianInsertDate { get; set; }

        [Display(Name = "زمان ویرایش")]
        [JsonPropertyName("PersianUpdateDate")]
        public string PersianUpdateDate { get; set; }

        /// <summary>
        /// It has no JSON attribute, so it serializes under its C# name and stays false when a JSON
        /// body leaves it out.
        /// </summary>
        public bool HasLastDiscount { get; set; }

        #endregion
    }






    /// <summary>
    /// Gathers what a cash receipt shows for one service line: location and parent location names,
    /// user, patient, doctor, insurers, card data, amounts and dates, plus the report selection
    /// fields. It has no validation attributes, and every JSON key matches its property name.
    /// </summary>
    public class CashReceiptViewmodel
    {
        #region user filed

        [Display(Name = "نام قسمت")]
        [JsonPropertyName("LocationName")]
        public string LocationName { get; set; }

        [Display(Name = "نام مرکز")]
        [JsonPropertyName("ParentLocationName")]
        public string ParentLocationName { get; set; }

        [JsonPropertyName("ParentDisplayLocationName")]
        public string ParentDisplayLocationName { get; set; }

        [Display(Name = "کاربر")]
        [JsonPropertyName("UserName")]
        public string UserName { get; set; }

        /// <summary>
        /// System.Text.Json writes a byte array as a Base64 string and reads it back the same way.
        /// </summary>
        [JsonPropertyName("Image")]
        public byte[] Image { get; set; }

        [Display(Name = "قسمت")]
        [JsonPropertyName("LocationId")]
        public int LocationId { get; set; }

        [Display(Name = "شناسه حساب")]
        [JsonPropertyName("BillingAccountId")]
        public long BillingAccountId { get; set; }

        [Display(Name = "شناسه مراجعه")]
        [JsonPropertyName("AdmissionId")]
        public long AdmissionId { get; set; }

        [Display(Name = "نام  ")]
        [JsonPropertyName("FirstName")]
        public string FirstName { get; set; }

        [JsonPropertyName("CardNo")]
        public string CardNo { get; set; }
        [JsonPropertyName("RRN")]
        public string RRN { get; set; }

        [Display(Name = "نام خانوادگی ")]
        [JsonPropertyName("LastName")]
        public string LastName { get; set; }

        [Display(Name = "نام بیمار ")]
        [JsonPropertyName("FullName")]
        public string FullName { get; set; }

        /// <summary>
        /// It is nullable, so a missing value is null rather than 0, unlike Insurer2Percent below,
        /// which is a plain int and defaults to 0.
        /// </summary>
        [JsonPropertyName("JanbazPercent")]
        public int? JanbazPercent { get; set; }

        [JsonPropertyName("FamilyRelationName")]
        public string FamilyRelationName { get; set; }

        [Display(Name = "کد ملی")]
        [JsonPropertyName("NationalCode")]
        public string NationalCode { get; set; }

        [Display(Name = "پزشک")]
        [JsonPropertyName("DoctorName")]
        public string DoctorName { get; set; }

        [Display(Name = "خدمت")]
        [JsonPropertyName("ServiceName")]
        public string ServiceName { get; set; }

        [Display(Name = "بیمه پایه")]
        [JsonPropertyName("InsurerName")]
        public string InsurerName { get; set; }

        [Display(Name = "بیمه مکمل")]
        [JsonPropertyName("InsurerName2")]
        public string InsurerName2 { get; set; }

        [Display(Name = "% مکمل")]
        [JsonPropertyName("Insurer2Percent")]
        public int Insurer2Percent { get; set; }

        [Display(Name = "تعداد")]
        [JsonPropertyName("Qty")]
        public decimal Qty { get; set; }

        [Display(Name = "قابل پرداخت ها/بدهکار")]
        [JsonPropertyName("PayAmount")]
        public decimal PayAmount { get; set; }

        [Display(Name = "")]
        [JsonPropertyName("PaidAmount")]
        public decimal PaidAmount { get; set; }

        [Display(Name = "Insurer1ShareAmount")]
        [JsonPropertyName("Insurer1ShareAmount")]
        public decimal Insurer1ShareAmount { get; set; }

        [Display(Name = "Insurer2ShareAmount")]
        [JsonPropertyName("Insurer2ShareAmount")]
        public decimal Insurer2ShareAmount { get; set; }

        [Display(Name = "")]
        [JsonPropertyName("TotalAmount")]
        public decimal TotalAmount { get; set; }

        [Display(Name = "تخفیف")]
        [JsonPropertyName("DiscountAmount")]
        public decimal DiscountAmount { get; set; }

        [Display(Name = "مانده")]
        [JsonPropertyName("Mandeh")]
        public decimal Mandeh { get; set; }

        [Display(Name = "تاریخ مراجعه")]
        [JsonPropertyName("PersianDateIn")]
        public string PersianDateIn { get; set; }

        [Display(Name = "صدور قبض")]
        [JsonPropertyName("CashPersianDate")]
        public string CashPersianDate { get; set; }

        [JsonPropertyName("InserterUser")]
        public string InserterUser { get; set; }

        [JsonPropertyName("Isargar")]
        public string Isargar { get; set; }

        /// <summary>
        /// These three fields have no JSON attributes and serialize under their C# names.
        /// </summary>
        public int PrintRates { get; set; }

        public int ReportId { get; set; }
        public string ReportName { get; set; }

        #endregion
    }




    /// <summary>
    /// Form model for changing a service line's quantity. It identifies the service event and
    /// admission, shows patient and service names for context, and carries the new quantity next to
    /// the previous one. It has no JSON or validation attributes, so any quantity passes model
    /// validation, including 0 or negative values.
    /// </summary>
    public class ChangeServiceQtyViewmodel
    {
        public long ServiceEventId { get; set; }

        public long AdmissionId { get; set; }

        [Display(Name = "نام بیمار")]
        public string FullName { get; set; }

        [Display(Name = "بیمار ناشناس")]
        public string UnknownPatientName { get; set; }

        [Display(Name = "کد ملی")]
        public string NationalCode { get; set; }

        [Display(Name = "نام خدمت")]
        public string ServiceName { get; set; }

        [Display(Name = "تعداد")]
        public decimal Qtys { get; set; }

        /// <summary>
        /// The previous quantity travels beside Qtys so both values reach the handler together;
        /// this class does not compare them.
        /// </summary>
        [Display(Name = "تعداد قبل")]
        public decimal LastQtys { get; set; }


        /// <summary>
        /// As a plain bool, it defaults to false when not posted.
        /// </summary>
        [Display(Name = "فعال / غیر فعال")]
        public bool IsActive { get; set; }
    }
}
