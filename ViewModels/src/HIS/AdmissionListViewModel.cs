/*
 * Adds to AdmissionViewModel the insert user and time, a controller GUID string and a locations
 * string for list rows. Its LocationId is serialized under the key LocationId1.
 */
using System;
using System.Text.Json.Serialization;

namespace ViewModels.HIS
{
    public class AdmissionListViewModel : AdmissionViewModel
    {
        [JsonPropertyName("GuidController")]
        public string GuidController { get; set; }
        [JsonPropertyName("InsertBy")]
        public string InsertBy { get; set; }
        [JsonPropertyName("InsertDate")]
        public DateTime InsertDate { get; set; }
        [System.Text.Json.Serialization.JsonPropertyName("LocationId1")]
        public int LocationId { get; set; }
        [System.Text.Json.Serialization.JsonPropertyName("Locations")]
        public string Locations { get; set; }
    }
}
