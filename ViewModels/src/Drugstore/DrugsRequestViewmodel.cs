/*
 * Holds one drug request as listed or edited: the admission it belongs to, the drugstore asked,
 * the ward, the patient's name and national code, its status, and request, response and receive
 * dates as Persian strings. It inherits the shared title, audit and active fields from
 * CommonViewmodel and is the base of the create and edit model.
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
    public class DrugsRequestViewmodel : CommonViewmodel
    {
        /// <summary>
        /// Hides the inherited Row, keeping the same JSON name.
        /// </summary>
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        [JsonPropertyName("Id")]
        [DisplayName("شناسه")]
        public long Id { get; set; }

        [JsonPropertyName("AdmissionId")]
        [DisplayName("شناسه مراجعه")]
        public long AdmissionId { get; set; }

        /// <summary>
        /// Status comes as the DrugsRequestStatusType enum, with StatusTypeName carrying its
        /// display text.
        /// </summary>
        [JsonPropertyName("StatusType")]
        public DrugsRequestStatusType StatusType { get; set; }

        [JsonPropertyName("StatusTypeName")]
        public string StatusTypeName { get; set; }

        /// <summary>
        /// The drugstore and ward ids are non-nullable ints, so an unset value reads as zero.
        /// </summary>
        [JsonPropertyName("DrugstoreId")]
        [DisplayName("درخواست از")]
        public int DrugstoreId { get; set; }

        [JsonPropertyName("DrugstoreName")]
        [DisplayName("داروخانه")]
        public string DrugstoreName { get; set; }
        
        [JsonPropertyName("PersianRequestDate")]
        [DisplayName("تاریخ درخواست")]
        public string PersianRequestDate { get; set; }
        
        [JsonPropertyName("PersianResponseDate")]
        [DisplayName("تاریخ پاسخ")]
        public string PersianResponseDate { get; set; }
        
        [JsonPropertyName("PersianReceiveDate")]
        [DisplayName("تاریخ دریافت")]
        public string PersianReceiveDate { get; set; }

        [JsonPropertyName("FullName")]
        [DisplayName("نام مراجعه کننده")]
        public string FullName { get; set; }

        [JsonPropertyName("NationalCode")]
        [DisplayName("کد ملی")]
        public string NationalCode { get; set; }

        [JsonPropertyName("WardId")]
        [DisplayName("نام بخش")]
        public int WardId { get; set; }

        [JsonPropertyName("WardName")]
        [DisplayName("نام بخش")]
        public string WardName { get; set; }
    }
}
