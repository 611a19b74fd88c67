/*
 * The form and grid model for a reception booking. Posted fields pass DataAnnotations checks,
 * JsonPropertyName names the grid's JSON columns, and BuildModel maps the values onto a new
 * TurnRatingReception. Many concepts come in pairs: an ignored id or enum that the form uses and a
 * sent display string such as ProviderName, InsurerName or turnRateStatus. List-only values such
 * as Row, Sum, AdmissionNumber and TurnNumber are not copied by BuildModel.
 */
using Common.Attributes;
using Entities.HIS;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.TurnRating
{
	public class TurnRatingReceptionViewmodel
	{
		/// <summary>
		/// It is both named and ignored, so System.Text.Json neither writes nor reads it; it lives
		/// only in the model.
		/// </summary>
		[JsonPropertyName("GuidClient")]
		[JsonIgnore]
		public string GuidClient { get; set; }

		[Display(Name = "شناسه نوبت")]
		[JsonPropertyName("Id")]
		public long RateId { get; set; }

		[JsonPropertyName("ردیف")]
		public int Row { get; set; }

		[Display(Name = "کد ملی")]
		[NationalCodeAttribute()]
		[JsonPropertyName("کد ملی")]
		public string NationalCode { get; set; }

		[Display(Name = "نام بیمار")]
		[JsonPropertyName("نام بیمار")]
		public string FullName { get; set; }


		/// <summary>
		/// Required and 2 to 50 characters long. It is ignored in JSON, where FullName stands for
		/// the name.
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
		/// Required and checked by PhoneNumberValidation, and omitted from output only when null.
		/// BuildModel stores it as the entity's MobileNumber, not this class's MobileNumber
		/// property.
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

		[Display(Name = "تاریخ نوبت")]
		[JsonPropertyName("تاریخ نوبت")]
		public string PersianTurnDate { get; set; }

		[Display(Name = "تاریخ تماس")]
		[JsonPropertyName("تاریخ تماس")]
		public string PersianCallTime { get; set; }

		[Display(Name = "تایید تماس")]
		[JsonPropertyName("تایید تماس")]
		public bool? IsCallAccept { get; set; }

		/// <summary>
		/// This is the enum that BuildModel copies. The grid gets intTurnRateStatus as a number and
		/// turnRateStatus as text instead, and each of those is set on its own.
		/// </summary>
		[Display(Name = "گردش کار")]
		[JsonPropertyName("گردش ")]
		[JsonIgnore]
		public TurnRateStatus TurnRateStatus { get; set; }


		[Display(Name = "گردش کار")]
		[JsonPropertyName("intTurnRateStatus")]
		public int intTurnRateStatus { get; set; }

		[Display(Name = "وضعیت")]
		[JsonPropertyName("وضعیت")]
		public string turnRateStatus { get; set; }

		[Display(Name = "شماره پرونده")]
		[JsonPropertyName("شماره پرونده")]
		public string RecordNo { get; set; }


		/// <summary>
		/// An int is never null, so Range is what rejects 0 and a patient must be resolved first.
		/// BuildModel copies it as PatientId.
		/// </summary>
		[Display(Name = "کد بیمار")]
		[Required(ErrorMessage = "بیمار شناسایی نشد")]
		[Range(1, int.MaxValue, ErrorMessage = "کد ملی + Enter")]
		[JsonPropertyName("PatientID")]
		public int PatientID { get; set; }

		/// <summary>
		/// Ignored in JSON and not used by BuildModel. The entity's LocationId comes from
		/// ReceptionLocationId, with ParentLocationID as its parent.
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
		/// Sent to the grid, but BuildModel does not copy it.
		/// </summary>
		[Display(Name = "پزشک ")]
		[JsonPropertyName("پزشک ")]
		public int DoctorId { get; set; }

		[Display(Name = "نام پزشک ")]
		[JsonPropertyName("نام پزشک")]
		public string Doctors { get; set; }

		/// <summary>
		/// Required but ignored in JSON: the form must send it, and BuildModel passes it on as
		/// ProviderId. ProviderID2 is not used there.
		/// </summary>
		[Display(Name = "کارشناس ")]
		[JsonIgnore]
		[Required(ErrorMessage = "انتخاب {0} الزامی است ")]
		public string ProviderID { get; set; }

		[Display(Name = "کارشناس ")]
		[JsonPropertyName("کارشناس")]
		public string ProviderName { get; set; }

		[Display(Name = "کارشناس ")]
		[JsonIgnore]
		public string ProviderID2 { get; set; }


		/// <summary>
		/// It has no JsonPropertyName, so it goes out under its property name unless a naming
		/// policy applies. BuildModel turns 0 into null.
		/// </summary>
		[Display(Name = "بیمه پایه")]
		public int InsurerId { get; set; }

		[Display(Name = "بیمه پایه")]
		[JsonPropertyName("بیمه پایه")]
		public string InsurerName { get; set; }

		/// <summary>
		/// Nullable, so Required rejects a missing reason with its message. BuildModel copies the
		/// value as ReasonId.
		/// </summary>
		[Display(Name = "علت مراجعه")]
		[Required(ErrorMessage = "انتخاب {0} الزامی است ")]
		public int? ReasonID { get; set; }

		[Display(Name = "دلیل مراجعه")]
		[JsonPropertyName("دلیل مراجعه")]
		public string ReasonName { get; set; }

		[Display(Name = "تکمیل")]
		[JsonPropertyName("IsComplete")]
		public bool IsComplete { get; set; }

		/// <summary>
		/// The property name and the JSON name differ: the grid reads IsNoneDoctor.
		/// </summary>
		[Display(Name = "IsNoneDoctor")]
		[JsonPropertyName("IsNoneDoctor")]
		public bool IsDisableDoctor { get; set; }

		[Display(Name = "SicknessTypeId")]
		[JsonPropertyName("SicknessTypeId")]
		public int? SicknessTypeId { get; set; }

		[Display(Name = "توع بیماری")]
		[JsonPropertyName("توع بیماری")]
		public string SicknessTypeName { get; set; }


		[Display(Name = "دارای کالا")]
		[JsonPropertyName("HasLots")]
		public bool HasLots { get; set; }

		/// <summary>
		/// The booking's id as the list reads it; the JSON carries it once, as RateId's "Id".
		/// </summary>
		[JsonIgnore]
		public long Id { get; set; }

		/// <summary>
		/// The booked day, converted from PersianTurnDate when saved.
		/// </summary>
		[JsonPropertyName("TurnDate")]
		public DateTime? TurnDate { get; set; }

		[Display(Name = "ساعت نوبت")]
		[JsonPropertyName("ساعت نوبت")]
		public string TurnTime { get; set; }

		[Display(Name = "شماره تماس")]
		[JsonPropertyName("شماره تماس")]
		public string MobileNumber { get; set; }

		/// <summary>
		/// Ignored in JSON. This, not TurnPrice, is the price BuildModel stores.
		/// </summary>
		[Display(Name = "مبلغ")]
		[JsonIgnore]
		public decimal? Price { get; set; }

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

		/// <summary>
		/// Passed on with the booking to TurnRatingReceptionController's save; nothing reads it there.
		/// </summary>
		[JsonIgnore]
		public bool StOrMe { get; set; }

		/// <summary>
		/// A new booking from the form: the patient, the chosen ward (ReceptionLocationId) under
		/// ParentLocationID, the provider, reason, insurer (none when 0), sickness type, day (today
		/// when it did not convert), time, price, status and the phone number given.
		/// </summary>
		public TurnRatingReception BuildModel()
		{
			// For example, an InsurerId of 0 gives a null insurer and 5 stays 5. A null TurnDate
			// becomes DateTime.Today, the local date at the time of the call. TurnPrice,
			// ProviderID2, DoctorId, LocationId and the display strings are not copied.
			return new TurnRatingReception
			{
				PatientId = PatientID,
				ParentLocationId = ParentLocationID,
				LocationId = ReceptionLocationId,
				ProviderId = ProviderID,
				ReasonId = ReasonID,
				InsurerId = InsurerId == 0 ? null : InsurerId,
				SicknessTypeId = SicknessTypeId,
				TurnDate = TurnDate ?? DateTime.Today,
				TurnTime = TurnTime,
				Price = Price,
				TurnRateStatus = TurnRateStatus,
				IsCallAccept = IsCallAccept,
				MobileNumber = PhoneNumber
			};
		}
	}
}
