/*
 * Extends the drug request model with the form fields for one line being entered, a flag for
 * whether the admission is active, and the list of lines already requested.
 * DrugsRequestDetailsViewmodel describes each line: the item with its generic and Iran codes and
 * the requested and delivered quantities. Each line is linked back to its request by
 * DrugsRequestId.
 */
using Common;
using Entities.Drugstores;
using Microsoft.AspNetCore.Http;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.Drugstore
{
    public class DrugsRequestCreateOrEditViewmodel : DrugsRequestViewmodel
    {
        
        public bool AdmissionIsActive { get; set; }


        public int SubCategoryId { get; set; }
        
        public long MasterServiceId { get; set; }

        public decimal RequestQty { get; set; }

        /// <summary>
        /// Nullable, so a missing delivered quantity is distinct from zero; ResponseQty on each
        /// line works the same way.
        /// </summary>
        public decimal? ResponseQty { get; set; }
        
        

        public List<DrugsRequestDetailsViewmodel> DrugsRequestDetailsViewmodel { get; set; }



    }


    public class DrugsRequestDetailsViewmodel
    {
        public long Id { get; set; }

        public long DrugsRequestId { get; set; }

        [JsonPropertyName("MasterServiceId")]
        [DisplayName("نام کالا")]
        public long MasterServiceId { get; set; }

        [JsonPropertyName("MasterServiceName")]
        [DisplayName("نام کالا")]
        public string MasterServiceName { get; set; }

        [JsonPropertyName("GenericCode")]
        [DisplayName("جنریک")]
        public string GenericCode { get; set; }

        [JsonPropertyName("IranCode")]
        [DisplayName("ایران کد")]
        public string IranCode { get; set; }


        [JsonPropertyName("RequestQty")]
        [DisplayName("درخواستی")]
        public decimal RequestQty { get; set; }

        [JsonPropertyName("ResponseQty")]
        [DisplayName("تحویلی")]
        public decimal? ResponseQty { get; set; }
    }
}
