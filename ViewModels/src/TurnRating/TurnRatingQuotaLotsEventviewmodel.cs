/*
 * Extends the lot line with a QuotaId and a list of TurnRatingQuota entities.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.TurnRating
{
	public class TurnRatingQuotaLotsEventviewmodel: TurnRatingLotsEventviewmodel
	{
		[JsonPropertyName("QuotaId")]
		public long QuotaId { get; set; }
		/// <summary>
		/// It has no initializer, so the list stays null until it is set.
		/// </summary>
		public List<Entities.HIS.TurnRatingQuota> TurnRatingQuotas { get; set; } 
	}
}
