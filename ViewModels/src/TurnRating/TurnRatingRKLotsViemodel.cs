/*
 * One lot row for a grid, extending CommonViewmodel, with the id, lot id, code, name, unit,
 * category and Mojodi. None of its properties is ignored, so each is sent under its
 * JsonPropertyName.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;

namespace ViewModels.TurnRating
{
	public class TurnRatingRKLotsViemodel : CommonViewmodel
	{
		[Display(Name = "Id")]
		[JsonPropertyName("Id")]
		public long Id { get; set; }

		[JsonPropertyName("ردیف")]
		public int Row { get; set; }
		/// <summary>
		/// Nullable, unlike UnitId, so an unset category stays null rather than 0.
		/// </summary>
		[JsonPropertyName("CategoryId")]
		public long? CategoryId { get; set; }


		[JsonPropertyName("UnitId")]
		public long UnitId{ get; set; }

		[JsonPropertyName("شناسه")]
		public long LotId { get; set; }

		[Display(Name = "کد کالا")]
		[JsonPropertyName("کد کالا")]
		public string LotCode { get; set; }

		[Display(Name = "نام")]
		[JsonPropertyName("نام")]
		public string LotName { get; set; }

		[Display(Name = "واحد")]
		[JsonPropertyName("واحد")]
		public string UnitName { get; set; }

		[Display(Name = "موجودی")]
		[JsonPropertyName("موجودی")]
		public decimal Mojodi { get; set; }

		[Display(Name = "گروه")]
		[JsonPropertyName("گروه")]
		public string CategoryName { get; set; }
	}
}
