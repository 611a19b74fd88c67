/*
 * Represents one blacklisted phone number with its id and insert date.
 */
using ViewModels.CommonViewModels;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using ViewModels.ReportRequiermentsViewModels;

namespace ViewModels.Crm
{
    public class BlackListPhoneNumberViewmodel : CommonViewmodel
    {
        [JsonPropertyName("Id")]
        public int Id { get; set; }

        [JsonPropertyName("PhoneNumber")]
        public string PhoneNumber { get; set; }


        /// <summary>
        /// Hides the inherited PersianInsertDate, which is JsonIgnore, and gives this one a JSON
        /// name.
        /// </summary>
        [JsonPropertyName("PersianInsertDate")]
        public string PersianInsertDate { get; set; }
    }
}
