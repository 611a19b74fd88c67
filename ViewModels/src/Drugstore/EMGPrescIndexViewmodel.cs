/*
 * Holds one row of a list of prescription requests, with the admission, patient name and national
 * code, location and request date. It stands alone rather than inheriting CommonViewmodel, so it
 * has no audit fields. Its display names match the property names.
 */
using Common;
using Entities.Drugstores;
using Microsoft.AspNetCore.Http;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;

namespace ViewModels.Drugstore
{
    public class EMGPrescIndexViewmodel
    {
        /// <summary>
        /// Row is serialized under a Persian JSON name, while every other member keeps its English
        /// property name.
        /// </summary>
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        [JsonPropertyName("Id")]
        [DisplayName("شناسه")]
        public long Id { get; set; }

        [JsonPropertyName("AdmissionId")]
        [DisplayName("AdmissionId")]
        public long AdmissionId { get; set; }

        [JsonPropertyName("FullName")]
        [DisplayName("FullName")]
        public string FullName { get; set; }

        [JsonPropertyName("LocationID")]
        [DisplayName("LocationID")]
        public int LocationID { get; set; }

        [JsonPropertyName("LocationName")]
        [DisplayName("LocationName")]
        public string LocationName { get; set; }

        [JsonPropertyName("NationalCode")]
        [DisplayName("NationalCode")]
        public string NationalCode { get; set; }

        

        [JsonPropertyName("PersianRequestDate")]
        [DisplayName("PersianRequestDate")]
        public string PersianRequestDate { get; set; }
    }
}
