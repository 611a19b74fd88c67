/*
 * Binds an upload form: the posted IFormFile, the deposit type it contains, a name and the target
 * location.
 */
using Entities.VELTEVEXDashboard;
using Microsoft.AspNetCore.Http;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.ReportRequiermentsViewModels
{
    public class ImportFileViewmodel
    {
        /// <summary>
        /// For model binding of the upload's form.
        /// </summary>
        public ImportFileViewmodel()
        {
        }

        /// <summary>
        /// Presets the target location for the upload form.
        /// </summary>
        public ImportFileViewmodel(int locationid)
        {
            LocationID = locationid;
        }
        /// <summary>
        /// The file is never serialized to JSON; it exists only for form binding.
        /// </summary>
        [JsonIgnore]
        [Display(Name = "فایل")]
        public IFormFile File { get; set; }


        [Display(Name = "نوع")]
        [JsonPropertyName("نوع")]
        public DepositType DepositTypes { get; set; }
        public string Name { get; set; }

        public int LocationID { get; set; }
    }
}
