/*
 * A patient row for a quota. It holds identity and contact fields, the quota, location, provider
 * and turn details, and list-only values such as the row number, sums and turn numbers.
 * DataAnnotations check the form and put the Display name in place of {0} in messages.
 * JsonPropertyName sets the grid's columns. Several concepts are split into an ignored enum or id
 * and a sent display string, such as QuotaType and QuotaTypeName.
 */
using Common.Attributes;
using Entities.HIS;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.TurnRating
{
	public class TurnRatingQoutaViewmodel
	{
		[Display(Name = "کد ملی")]
		[NationalCodeAttribute()]
		[JsonPropertyName("کد ملی")]
		public string NationalCode { get; set; }

		/// <summary>
		/// An int is never null, so Required always passes. Range(1, int.MaxValue) is what rejects
		/// a patient left at 0.
		/// </summary>
		[Display(Name = "کد بیمار")]
		[Required(ErrorMessage = "بیمار شناسایی نشد")]
		[Range(1, int.MaxValue, ErrorMessage = "کد ملی + Enter")]
		[JsonPropertyName("PatientID")]
		public int PatientID { get; set; }

		[Display(Name = "نام بیمار")]
		[JsonPropertyName("نام بیمار")]
		public string FullName { get; set; }


		/// <summary>
		/// Must be 2 to 50 characters, so a one-letter name fails MinLength. It is ignored in JSON,
		/// where FullName is sent instead.
		/// </summary>
		[Display(Name = "نام")]
		[Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
		[MinLength(2)]
		[MaxLength(50)]
		[JsonPropertyName("نام")]
		[JsonIgnore]
		public string FirstName { get; set; }

		[Display(Name = "نام خانوادگی")]
		[Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
		[MinLength(2)]
		[MaxLength(50)]
		[JsonPropertyName("نام خانوادگی")]
		[JsonIgnore]
		public string LastName { get; set; }


		/// <summary>
		/// WhenWritingNull writes it only when it holds a value; on read it is still accepted.
		/// </summary>
		[Display(Name = "تلفن همراه")]
		[JsonPropertyName("تلفن همراه")]
		[PhoneNumberValidation()]
		[Required(ErrorMessage = "وارد کردن {0} الزامی است")]
		[JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
		public string PhoneNumber { get; set; }

		[Display(Name = "جنسیت")]
		[Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
		[JsonIgnore]
		public Entities.Person.GenderType Gender { get; set; }


		[Display(Name = "شناسه نوبت")]
		[JsonPropertyName("Id")]
		public long RateId { get; set; }

		/// <summary>
		/// Shares its JSON name with QuotaTypeName, so only the string is sent. Dropping this
		/// JsonIgnore would give two properties one JSON name, which System.Text.Json rejects.
		/// </summary>
		[Display(Name = "نوع سهمیه")]
		[JsonPropertyName("نوع سهمیه")]
		[JsonIgnore]
		public QuotaType QuotaType { get; set; }

		[Display(Name = "نوع سهمیه")]
		[JsonPropertyName("نوع سهمیه")]
		public string QuotaTypeName { get; set; }

		[Display(Name = "نام سهمیه")]
		[JsonPropertyName("نام سهمیه")]
		public string QuotaName { get; set; }

		/// <summary>
		/// Up to 300 characters, and omitted from output when null.
		/// </summary>
		[Display(Name = "آدرس")]
		[MaxLength(300)]
		[JsonPropertyName("آدرس")]
		[JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
		public string Address { get; set; }

		/// <summary>
		/// Required with at most 50 characters; unlike FirstName, it has no minimum length.
		/// </summary>
		[Display(Name = "نام پدر")]
		[MaxLength(50)]
		[JsonPropertyName("نام پدر")]
		[Required(ErrorMessage = "وارد کردن {0} الزامی است")]
		public string FatherName { get; set; }
		/// <summary>
		/// Kept as text. Only Required applies, so any value that is not null, empty or whitespace
		/// passes.
		/// </summary>
		[Display(Name = "تاریخ تولد")]
		[Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
		[JsonPropertyName("تاریخ تولد")]
		public string PersianBirthDate { get; set; }


		/// <summary>
		/// Ignored in JSON; RecordNo below is the one sent.
		/// </summary>
		[Display(Name = "شماره پرونده")]
		[JsonPropertyName("ش پرونده")]
		[JsonIgnore]
		public string RecordNoDisable { get; set; }

		[Display(Name = "شماره پرونده")]
		[JsonPropertyName("شماره پرونده")]
		public string RecordNo { get; set; }

		[Display(Name = "کد جانبازی")]
		[JsonPropertyName("کد جانبازی")]
		[JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
		public string JanbazCode { get; set; }

		/// <summary>
		/// LocationId, ReceptionLocationId and ParentLocationID are all ignored in JSON, so the
		/// list gets the place only as LocationName.
		/// </summary>
		[Display(Name = "شناسه مرکز")]
		[JsonPropertyName("LocationId")]
		[JsonIgnore]
		public int LocationId { get; set; }

		[Display(Name = "محل مراجعه")]
		[JsonPropertyName("ReceptionLocationId")]
		[JsonIgnore]
		public int ReceptionLocationId { get; set; }
		[JsonIgnore]
		public int ParentLocationID { get; set; }

		[Display(Name = "مکان مراجعه")]
		[JsonPropertyName("مکان مراجعه")]
		public string LocationName { get; set; }


		/// <summary>
		/// Required but ignored in JSON: the form must post it, yet the grid sees only
		/// ProviderName.
		/// </summary>
		[Display(Name = "کارشناس ")]
		[JsonIgnore]
		[Required(ErrorMessage = "انتخاب {0} الزامی است ")]
		public string ProviderID { get; set; }

		[Display(Name = "کارشناس ")]
		[JsonPropertyName("کارشناس")]
		public string ProviderName { get; set; }


		[Display(Name = "دارای کالا")]
		[JsonPropertyName("HasLots")]
		public bool HasLots { get; set; }

		[JsonPropertyName("ردیف")]
		public int Row { get; set; }

		/// <summary>
		/// The turn's id as the list reads it; the JSON carries it once, as RateId's "Id".
		/// </summary>
		[JsonIgnore]
		public long Id { get; set; }

		/// <summary>
		/// Not nullable, so an unset value is DateTime.MinValue and is still written.
		/// </summary>
		[Display(Name = "تاریخ ثبت")]
		[JsonPropertyName("تاریخ ثبت")]
		public DateTime InsertDate { get; set; }

		[Display(Name = "تاریخ نوبت")]
		[JsonPropertyName("تاریخ نوبت")]
		public DateTime TurnDate { get; set; }

		[Display(Name = "ساعت نوبت")]
		[JsonPropertyName("ساعت نوبت")]
		public string TurnTime { get; set; }

		[Display(Name = "شماره تماس")]
		[JsonPropertyName("شماره تماس")]
		public string MobileNumber { get; set; }

		[Display(Name = "دلیل مراجعه")]
		[JsonPropertyName("دلیل مراجعه")]
		public string ReasonName { get; set; }

		[Display(Name = "مبلغ نوبت")]
		[JsonPropertyName("مبلغ نوبت")]
		public decimal? TurnPrice { get; set; }

		[Display(Name = "شماره پذیرش")]
		[JsonPropertyName("شماره پذیرش")]
		public long? AdmissionNumber { get; set; }

		[Display(Name = "کد")]
		[JsonPropertyName("کد")]
		public string Code { get; set; }

		[Display(Name = "جمع")]
		[JsonPropertyName("جمع")]
		public decimal? Sum { get; set; }

		[Display(Name = "شماره نوبت")]
		[JsonPropertyName("شماره نوبت")]
		public int? TurnNumber { get; set; }

		[Display(Name = "شماره نوبت دهی")]
		[JsonPropertyName("شماره نوبت دهی")]
		public int? TurnRateNumber { get; set; }
	}
}
