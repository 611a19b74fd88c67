/*
 * Plain data shapes for sending a prescription to an external prescription service, for carrying
 * its reply back, and for a flat admission row used in listings. A caller fills
 * SubmitPrescriptionViewmodel with its BmiServiceItems. The service's answer is held as a
 * BmiResponseReturn.BmiObjectReturn inside a ResponseClass, next to a code, a message and a
 * connection flag. No type holds logic beyond the ResponseClass constructor. With default
 * System.Text.Json options, JSON keys come from the property names unless a JsonPropertyName
 * attribute overrides them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.HIS.BmiHealthService
{

/// <summary>
/// Bundles a result code and message, a connection flag, an integer success marker and an optional
/// parsed reply into one object.
/// </summary>
public class ResponseClass
{
    /// <summary>
    /// Only code, message and isConnected are required. isSuccess defaults to 0, and the reply and
    /// success message default to null, so new ResponseClass("E1", "timeout", false) is a complete
    /// instance. PatientInfo is not set here and stays null until it is assigned afterwards.
    /// </summary>
    public ResponseClass(string code,string message,bool isConnected,int isSuccess=0, BmiResponseReturn.BmiObjectReturn bmiObjectReturn=null,
                    string successMessage=null)
    {
        Code = code;
        Message = message;
        IsConnected = isConnected;
        IsSuccess = isSuccess;
        BmiObjectReturn = bmiObjectReturn;
        SuccessMessage = successMessage;
    }

    public string Code { get; set; }
    public string Message { get; set; }
    public string SuccessMessage { get; set; }
    public bool IsConnected { get; set; }
    public PatientInfo PatientInfo { get; set; }
    /// <summary>
    /// IsSuccess is an int, not a bool, so it is compared against numbers, and the constructor
    /// default leaves it at 0.
    /// </summary>
    public int IsSuccess { get; set; }
    public BmiResponseReturn.BmiObjectReturn BmiObjectReturn { get; set; }
}
    
    /// <summary>
    /// Request body for a prescription submission: header fields, such as code, type, dates and
    /// registration number, followed by the line items. Dates are strings, so any formatting has to
    /// happen before they are assigned.
    /// </summary>
    public class SubmitPrescriptionViewmodel
    {
        /// <summary>
        /// The snake_case name has no JsonPropertyName attribute, so default options serialize it
        /// under exactly this name.
        /// </summary>
        public string prescription_code { get; set; }
        public BmiPrescriptionType BmiPrescriptionType { get; set; }
        public string VisitDate { get; set; }
        public string ServiceDate { get; set; }
        public string RegistrationNo { get; set; }
        public BmiValidityType BmiValidityType { get; set; }
        /// <summary>
        /// Nothing here creates the list, so it is null until assigned.
        /// </summary>
        public List<BmiServiceItems> PrescriptionItems { get; set; }

        /// <summary>
        /// TotalPrice and Payment are whole-number ints, while the per-item price fields are
        /// strings.
        /// </summary>
        public int TotalPrice { get; set; }
        public int Payment { get; set; }
    }

        /// <summary>
        /// Every member is a string, including price, so numeric values travel as text and must be
        /// parsed before any arithmetic.
        /// </summary>
        public class BmiServiceItems
        {
            public string jc { get; set; }
            public string pn { get; set; }
            public string en { get; set; }
            public string gc { get; set; }
            public string bp { get; set; }
            public string cn { get; set; }
            public string price { get; set; }
            public string tp { get; set; }
            public string ep { get; set; }
            public string rcn { get; set; }
            public string rtp { get; set; }
            public string rep { get; set; }
            public string per { get; set; }
            /// <summary>
            /// Here desc is a single string, whereas Item.desc in the reply is a list of strings.
            /// </summary>
            public string desc { get; set; }
        }

    /// <summary>
    /// Holds no data of its own and only groups the nested reply types, which are referenced from
    /// outside as, for example, BmiResponseReturn.BmiObjectReturn.
    /// </summary>
    public class BmiResponseReturn
    {

        public class Doctor
        {
            public string title { get; set; }
        }

        /// <summary>
        /// All fields, including is_retired, are strings, so flags arrive as text rather than bool.
        /// </summary>
        public class Employee
        {
            public string name { get; set; }
            public string code { get; set; }
            public string personnel { get; set; }
            public string group { get; set; }
            public string special_group { get; set; }
            public string is_retired { get; set; }
        }

        /// <summary>
        /// Per-item entry in the reply: alert is one string while desc is a list, and every
        /// numeric-looking field is a string.
        /// </summary>
        public class Item
        {
            public string jc { get; set; }
            public string bp { get; set; }
            public string tp { get; set; }
            public string cn { get; set; }
            public string pe { get; set; }
            public string en { get; set; }
            public string rtp { get; set; }
            public string rcn { get; set; }
            public string rep { get; set; }
            public string per { get; set; }
            public string alert { get; set; }
            public List<string> desc { get; set; }
        }

        /// <summary>
        /// Inside BmiResponseReturn the name Message refers to this nested class, not to the string
        /// property ResponseClass.Message. is_duplicate is text, not a bool.
        /// </summary>
        public class Message
        {
            public string is_duplicate { get; set; }
            public string validation_code { get; set; }
            public Employee employee { get; set; }
            public Doctor doctor { get; set; }
            /// <summary>
            /// items and alerts are null unless assigned; nothing here creates empty lists.
            /// </summary>
            public List<Item> items { get; set; }
            public List<string> alerts { get; set; }
        }

        /// <summary>
        /// Top-level reply object: status, code and name are strings, and message carries the
        /// nested detail.
        /// </summary>
        public class BmiObjectReturn
        {
            public string status { get; set; }
            public string code { get; set; }
            public string name { get; set; }
            public Message message { get; set; }
        }

}
}

namespace ViewModels.HIS.Admission
{
    /// <summary>
    /// One admission row for display and export. Most properties have a Display label and a Persian
    /// JsonPropertyName that becomes the key in serialized output.
    /// </summary>
    public class AdmissionListViewmodel
    {
        /// <summary>
        /// Serialized under the key "Id", even though the property is named AdmissionID.
        /// </summary>
        [Display(Name = "شناسه پذیرش")]
        [JsonPropertyName("Id")]
        public long AdmissionID { get; set; }

        [Display(Name = "کد ملی")]
        [JsonPropertyName("کد ملی")]
        public string NationalCode { get; set; }

        [Display(Name = "نام ")]
        [JsonPropertyName("نام")]
        public string FirstName { get; set; }


        [Display(Name = "نام خانوادگی")]
        [JsonPropertyName("نام خانوادگی")]
        public string LastName { get; set; }

        [Display(Name = "نام بیمار")]
        [JsonPropertyName("نام بیمار")]
        public string FullName { get; set; }

        [Display(Name = "تاریخ مراجعه")]
        [JsonPropertyName("مراجعه")]
        public string PDateIn { get; set; }

        /// <summary>
        /// The only DateTime among the dates; PDateIn and the other dates are strings.
        /// </summary>
        [JsonPropertyName("DateIn")]
        public DateTime DateIn { get; set; }


        [JsonPropertyName("پزشک")]
        public string DoctorName { get; set; }
        [JsonPropertyName("کدملی پزشک")]
        public string DoctorNationalCode { get; set; }
        [JsonPropertyName("کارشناس")]
        public string ProviderName { get; set; }
        [JsonPropertyName("کارشناس2")]
        public string ProviderName2 { get; set; }
        /// <summary>
        /// RegistrationNo is an int here, but SubmitPrescriptionViewmodel declares it as a string,
        /// so copying between the two needs a conversion.
        /// </summary>
        [JsonPropertyName("نظام پزشکی")]
        public int RegistrationNo { get; set; }

        [JsonPropertyName("تاریخ ویزیت")]
        public string PVisitDate { get; set; }
        [JsonPropertyName("تاریخ مراجعه بعدی")]
        public string PNextvisitDate { get; set; }
        [JsonPropertyName("بیمه پایه")]
        public string Bimeh1 { get; set; }
        [JsonPropertyName("بیمه مکمل")]
        public string Bimeh2 { get; set; }

        [JsonPropertyName("معرفی نامه جانباز")]
        public string JanbazOfficeName { get; set; }
        [JsonPropertyName("وضعیت پرونده")]
        public string IsCompleteCase { get; set; }
        [JsonPropertyName("دلیل مراجعه")]
        public string ReasonName { get; set; }

        [Display(Name = "تاریخ نسخه")]
        [JsonPropertyName("تاریخ نسخه")]
        public string PersianVisitDate { get; set; }

        [Display(Name = "شماره پرونده")]
        [JsonPropertyName("شماره پرونده")]
        public string RecordNo { get; set; }

        [Display(Name = "مکان مراجعه")]
        [JsonPropertyName("مکان مراجعه")]
        public string LocationName { get; set; }

        [Display(Name = "مکان مراجعه")]
        [JsonPropertyName("نام مرکز")]
        public string ParentLocationDisplayName { get; set; }

        [Display(Name = "تاریخ شروع")]
        [JsonPropertyName("تاریخ شروع")]
        public string PInfoStartDate { get; set; }

        [Display(Name = "تاریخ پایان")]
        [JsonPropertyName("تاریخ پایان")]
        public string PInfoEndDate { get; set; }


        /// <summary>
        /// The JSON keys for PStartDate and PEndDate end with a space, and anything reading the
        /// output must match those keys exactly.
        /// </summary>
        [JsonPropertyName("تاریخ از ")]
        public string PStartDate { get; set; }

        [JsonPropertyName("تاریخ تا ")]
        public string PEndDate { get; set; }


        [JsonPropertyName("PrintDateTime")]
        public string PrintDateTime { get; set; }


        [JsonPropertyName("PrintByUser")]
        public string PrintByUser { get; set; }

        /// <summary>
        /// The amounts are nullable decimals, so null means no value while 0 is a real zero amount.
        /// </summary>
        [Display(Name = "مبلغ کل")]
        [JsonPropertyName("مبلغ کل")]
        public decimal? TotalAmount { get; set; }

        [Display(Name = "سهم بیمار")]
        [JsonPropertyName("سهم بیمار")]
        public decimal? PatientAmount { get; set; }

        [Display(Name = "سهم پایه")]
        [JsonPropertyName("سهم بیمه پایه")]
        public decimal? Insurer1ShareAmount { get; set; }


        [Display(Name = "مبلغ بیمه پایه")]
        [JsonPropertyName("مبلغ بیمه پایه")]
        public decimal? Insurer1TotalAmount { get; set; }
        
        [Display(Name = "قابل پرداخت")]
        [JsonPropertyName("قابل پرداخت")]
        public decimal? PayAmount { get; set; }

        [Display(Name = "مبلغ بیمه مکمل")]
        [JsonPropertyName("مبلغ بیمه مکمل")]
        public decimal? Insurer2TotalAmount { get; set; }

        [Display(Name = "سهم بیمه مکمل")]
        [JsonPropertyName("سهم بیمه مکمل")]
        public decimal? Insurer2ShareAmount { get; set; }

        /// <summary>
        /// Times of day are stored as nullable TimeSpan, separate from the string start and end
        /// dates above.
        /// </summary>
        [Display(Name = "ساعت شروع")]
        [JsonPropertyName("شروع")]
        public TimeSpan? InfoStartTime { get; set; }

        [Display(Name = "ساعت پایان")]
        [JsonPropertyName("پایان")]
        public TimeSpan? InfoEndTime { get; set; }

        [Display(Name = "وضعیت حساب")]
        [JsonPropertyName("وضعیت حساب")]
        public string AccountStatusTypeName { get; set; }

        [JsonPropertyName("جلسات")]
        public string  SessionQty { get; set; }


        /// <summary>
        /// System.Text.Json writes a byte array as a Base64 string, so the image is embedded in the
        /// JSON as text.
        /// </summary>
        [JsonPropertyName("Image")]
        public byte[] Image { get; set; }

        [Display(Name = "PlaceOfServices")]
        [JsonPropertyName("محل ارائه خدمت")]
        public string PlaceOfServices { get; set; }

        [Display(Name = "پرونده جانبازی")]
        [JsonPropertyName("پرونده جانبازی")]
        public string JanbazCode { get; set; }

        [Display(Name = "ویزیت خانواده")]
        [JsonPropertyName("ویزیت خانواده")]
        public string VisitFamilyTypeName { get; set; }

        /// <summary>
        /// The int counterpart kept alongside the VisitFamilyTypeName string.
        /// </summary>
        [Display(Name = " خانواده")]
        [JsonPropertyName("VisitFamilyType")]
        public int VisitFamilyType { get; set; }

        [Display(Name = "Address")]
        [JsonPropertyName("آدرس")]
        public string Address { get; set; }

        [Display(Name = "PhoneNumber")]
        [JsonPropertyName("همراه")]
        public string PhoneNumber { get; set; }

        [Display(Name = "HomeTel")]
        [JsonPropertyName("تلفن منزل")]
        public string HomeTel { get; set; }


        [JsonPropertyName("جنسیت")]
        public string Gender { get; set; }

        [JsonPropertyName("تولد")]

        public string PBirthDate { get; set; }
        [JsonPropertyName("تاهل")]
        public string MaritalSatusName { get; set; }
        [JsonPropertyName("نسبت")]
        public string FamilyRelationName { get; set; }
        /// <summary>
        /// ProvinceId and CityId are nullable, so a missing value is null rather than 0.
        /// </summary>
        [Display(Name = "استان")]
        [JsonPropertyName("استان")]
        public int? ProvinceId { get; set; }

        [Display(Name = "شهر")]
        [JsonPropertyName("شهر")]
        public int? CityId { get; set; }

        /// <summary>
        /// These ints are non-nullable, so unset distances read as 0. TotalKM is stored on its own
        /// and is not computed from StartKM and EndKM here: StartKM 120 and EndKM 150 do not set
        /// TotalKM to 30.
        /// </summary>
        [Display(Name = "کیلومتر رفت")]
        [JsonPropertyName("KM شروع")]
        public int StartKM { get; set; }

        [Display(Name = "کیلومتر برگشت")]
        [JsonPropertyName("KM پایان")]
        public int EndKM { get; set; }

        [Display(Name = "مسافت")]
        [JsonPropertyName("مسافت")]
        public int TotalKM { get; set; }

        /// <summary>
        /// Nullable annotations allow StartPoint and EndPoint to be null.
        /// </summary>
        [Display(Name = "مبدا")]
        [JsonPropertyName("مبدا")]
        public string? StartPoint { get; set; }

        [Display(Name = "مقصد")]
        [JsonPropertyName("مقصد")]
        public string? EndPoint { get; set; }

        [Display(Name = "ماموریت")]
        [JsonPropertyName("ماموریت")]
        public int MissionQty { get; set; }

    }
}
