/*
 * Request body naming an admission by patient national code and admission ID. Validation runs in
 * two layers: Required attributes, and a Validate method that returns one error per failing field,
 * keyed to that field's name.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Common.Utilities;
using Entities.HIS;

namespace ViewModels.HisApi
{
    public class AdmissionViewmodelApi : IValidatableObject
    {
        [JsonPropertyName("NationalCode")]

        [Required]
        public string NationalCode { get; set; }
        [JsonPropertyName("AdmissionId")]

        [Required]
        public long AdmissionId { get; set; }
        /// <summary>
        /// Can yield both results in a single pass, so a client gets errors for both fields
        /// together.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // Emptiness is judged by the Common.Utilities HasValue extension with argument true.
            if (!NationalCode.HasValue(true))
                yield return new ValidationResult("کد ملی نمیتواند خالی باشد", new[] { "NationalCode" });
            // Required cannot detect a missing long, which binds as 0, so this check rejects 0 and
            // negative IDs.
            if (!(AdmissionId > 0))
                yield return new ValidationResult("شناسه مراجعه نمیتواند خالی باشد", new[] { "AdmissionId" });
        }
    }
}
