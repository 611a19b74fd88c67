/*
 * Lookup of amputation levels referenced by patients. LevelName is checked by data annotations,
 * and Row is a display-only number.
 */
using Entities.BaseEntities;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace Entities.HIS
{
    /// <summary>
    /// تعریف سطح نقص عضو
    /// </summary>
    [Description("سطح نقص عضو")]
    public class AmputationLevel : BaseEntity
    {
        [Key]
        [JsonPropertyName("Id")]
        public int Id { get; set; }

        /// <summary>
        /// LevelName must be present and between 1 and 300 characters long; the {0} in the Required
        /// message is replaced by the Display name.
        /// </summary>
        [Display(Name = "نام سطح ")]
        [StringLength(300, MinimumLength = 1, ErrorMessage = "وارد کردن نام الزامی است")]
        [Required(ErrorMessage = "{0} تکمیل نمایید")]

        [JsonPropertyName("نام سطح")]
        public string LevelName { get; set; }

        public ICollection<Patient> Patients { get; set; }

        /// <summary>
        /// NotMapped keeps Row out of the database, but it is still serialized under its JSON key.
        /// </summary>
        [JsonPropertyName("ردیف")]
        [NotMapped]
        public int Row { get; set; }
    }
}
