/*
 * One lot line booked against a turn, extending CommonViewmodel, with the lot's id, name, code and
 * quantity and the patient fields. DataAnnotations drive the form checks and JsonPropertyName
 * names the list's JSON columns. Properties marked JsonIgnore are skipped by System.Text.Json in
 * both directions, so they serve only binding and validation.
 */
using Common.Attributes;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;

namespace ViewModels.TurnRating
{
	public class TurnRatingLotsEventviewmodel : CommonViewmodel
	{
		[JsonPropertyName("ردیف")]
		public int Row { get; set; }

		[JsonPropertyName("Id")]
		public long Id { get; set; }

		[Display(Name = "نوبت")]
		[JsonPropertyName("TurnId")]
		public long TurnId { get; set; }

		/// <summary>
		/// Has the same label as TurnId but is ignored in JSON, so only TurnId is sent.
		/// </summary>
		[Display(Name = "نوبت")]
		[JsonIgnore]
		public long TurnRatingId { get; set; }

		[Display(Name = "کد ملی")]
		[NationalCodeAttribute()]
		[JsonPropertyName("کد ملی")]
		public string NationalCode { get; set; }

		[Display(Name = "نام بیمار")]
		[JsonPropertyName("نام بیمار")]
		public string FullName { get; set; }

		[Display(Name = "کالا")]
		[JsonPropertyName("کالا")]
		[Required(ErrorMessage = "انتخاب کالا الزامی است")]
		public long LotId { get; set; }

		[Display(Name = "نام کالا")]
		[JsonPropertyName("نام کالا")]
		public string LotsName { get; set; }

		[Display(Name = "کد کالا")]
		[JsonPropertyName("کد کالا")]
		public string LotCode { get; set; }

		/// <summary>
		/// Range is inclusive, so 1 and 1000 pass while 0 or 1001 fail. Required alone would accept
		/// 0, because an int is never null.
		/// </summary>
		[Display(Name = "تعداد")]
		[JsonPropertyName("تعداد")]
		[Required(ErrorMessage = "لطفا تعیین نمایید.")]
		[Range(1, 1000)]
		public int Qty { get; set; }
		[Display(Name = "وضعیت موجودی")]
		[JsonPropertyName("وضعیت موجودی")]
		public bool IsPrepared { get; set; }


		[Display(Name = "گردش کار")]
		[JsonPropertyName("گردش ")]
		[JsonIgnore]
		public Entities.HIS.TurnRateStatus TurnRateStatus { get; set; }

		[Display(Name = "موجودی")]
		[JsonPropertyName("موجودی ")]
		[JsonIgnore]
		public decimal Mojodi { get; set; }

		[Display(Name = "طبقه کالا")]
		[JsonPropertyName("طبقه کالا ")]
		[JsonIgnore]
		public long CategoryId { get; set; }


		/// <summary>
		/// Shares CategoryId's JSON name. Both are ignored, so the names do not clash.
		/// </summary>
		[Display(Name = "طبقه کالا")]
		[JsonPropertyName("طبقه کالا ")]
		[JsonIgnore]
		public string CategoryName { get; set; }
	}
}
