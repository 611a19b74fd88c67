/*
 * Describes one report file attached to a location: its number, description, display name, stored
 * file name and path, an uploaded file, a usage type, an optional stored procedure and an active
 * flag. Several JSON keys are Persian labels rather than the C# names, so clients must read those
 * keys. ParentLocationId and LocationReportFolder never appear in JSON. ParentLocationName is
 * dropped from the output when it is null.
 */
using Entities.ReportsEntities;
using Microsoft.AspNetCore.Http;
using System.ComponentModel.DataAnnotations;
using System.Text.Json;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;

namespace ViewModels.Location
{
    public class LocationReportsViewModels
    {
        public LocationReportsViewModels()
        {
        }
        /// <summary>
        /// parentLocationID defaults to null. With the parameterless constructor, the nullable
        /// LocationId also stays null.
        /// </summary>
        public LocationReportsViewModels(int locationid, int? parentLocationID = null)
        {
            LocationId = locationid;
            ParentLocationId = parentLocationID;
        }

        [JsonPropertyName("Id")]
        public int Id { get; set; }
        
        [Display(Name = "ش.مکان")]
        [JsonPropertyName("LocationId")]
        public int? LocationId { get; set; }

        [Display(Name = "بخش")]
        [JsonPropertyName("LocationName")]
        public string LocationName { get; set; }

        [Display(Name = "مرکز")]
        [JsonIgnore]
        public int? ParentLocationId { get; set; }

        [Display(Name = "شماره")]
        [JsonPropertyName("شماره")]
        public string ReportNo { get; set; }

        [Display(Name = "توضیحات")]
        [JsonPropertyName("توضیحات")]
        public string Description { get; set; }

        [Display(Name = "نام")]
        [JsonPropertyName("نام")]
        public string DisplayName { get; set; }

        [Display(Name = "فایل")]
        [JsonPropertyName("فایل")]
        public string ReportFileName { get; set; }
        /// <summary>
        /// File has no JSON attributes. Nothing in this class copies the upload's name into
        /// ReportFileName or ReportPath.
        /// </summary>
        public IFormFile File { get; set; }

        [Display(Name = "مسیر")]
        [JsonPropertyName("مسیر")]
        public string ReportPath { get; set; }

		[JsonIgnore]
		public string LocationReportFolder { get; set; }

		/// <summary>
		/// ReportUsageTypeName carries a text form next to ReportUsageType, and nothing here keeps
		/// the two in step.
		/// </summary>
		[Display(Name = "نوع")]
        [JsonPropertyName("نوع")]
        public ReportUsageType ReportUsageType { get; set; }

        [Display(Name = "نوع گزارش")]
        [JsonPropertyName("نوع گزارش")]
        public string ReportUsageTypeName { get; set; }

        [Display(Name = "StoredProcedure استفاده از ")]
        [JsonPropertyName("IsUsingStoredProcedure")]
        public bool IsUsingStoredProcedure { get; set; }

        /// <summary>
        /// Required applies whatever IsUsingStoredProcedure holds, so validation fails without a
        /// name even when the flag is false.
        /// </summary>
        [Display(Name = "Stored Procedure Name")]
        [JsonPropertyName("StoredProcedureName")]
        [Required]
        public string StoredProcedureName { get; set; }

        /// <summary>
        /// The property is written under ParentLocationName when it has a value and left out
        /// entirely when it is null.
        /// </summary>
        [Display(Name = "بخش")]
        [JsonPropertyName("ParentLocationName")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string ParentLocationName { get; set; }


        [JsonPropertyName("IsActive")]
        public bool IsActive { get; set; }

        /// <summary>
        /// Row is serialized under a Persian key, but no code in this class sets it.
        /// </summary>
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }
    }
}
