/*
 * Two data holders for scanned medical documents. ScannedMedicalFilesViewmodel identifies one
 * document with its admission, patient and location, and validates the national code and patient
 * id. ScannedDoc carries an admission's images in three shapes (a string, one byte array and a
 * list of byte arrays), together with location ids, location names and a StdDev value.
 */
using Common.Attributes;
using Entities.MedicalFilesEntities;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.MedicalFiles
{
    public class ScannedMedicalFilesViewmodel
    {
        [Display(Name = "شناسه مدرک")]
        [JsonPropertyName("Id")]
        public long Id { get; set; }

        [Display(Name = "شناسه پذیرش")]
        [JsonPropertyName("AdmissionID")]
        public long AdmissionID { get; set; }

        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        /// <summary>
        /// The value is checked by the project's NationalCode attribute.
        /// </summary>
        [Display(Name = "کد ملی")]
        [NationalCode]
        [JsonPropertyName("NationalCode")]
        public string NationalCode { get; set; }

        [Display(Name = "نام بیمار")]
        [JsonPropertyName("FullName")]
        public string FullName { get; set; }

        [Display(Name = "شماره پرونده")]
        [JsonPropertyName("RecordNo")]
        public string RecordNo { get; set; }

        /// <summary>
        /// An int defaults to 0, so Required alone never fails for an unset PatientID. Range(1,
        /// int.MaxValue) is what rejects that 0 and shows its error message.
        /// </summary>
        [Display(Name = "کد بیمار")]
        [Required(ErrorMessage = "بیمار شناسایی نشد")]
        [Range(1, int.MaxValue, ErrorMessage = "کد ملی + Enter")]
        [JsonPropertyName("PatientID")]
        public int PatientID { get; set; }

        [Display(Name = "مکان مراجعه")]
        [JsonPropertyName("LocationID")]
        public int LocationID { get; set; }

        /// <summary>
        /// The C# name ParentLocationId is written as ParentLocationID in JSON.
        /// </summary>
        [JsonPropertyName("ParentLocationID")]
        public int ParentLocationId { get; set; }
    }

    /// <summary>
    /// ScannedDoc has no JSON attributes. System.Text.Json writes Images as one base64 string and
    /// ImageBytes as an array of base64 strings.
    /// </summary>
    public class ScannedDoc
    {
        public long AdmissionId { get; set; }
        public string NationalCode { get; set; }
        public int LocationId { get; set; }
        public string LocationName { get; set; }
        public int ParentLocationId { get; set; }
        public string ParentLocationName { get; set; }
        public double StdDev { get; set; }
        public string Image { get; set; }
        public byte[] Images { get; set; }
        public List<byte[]> ImageBytes { get; set; }
    }
}
