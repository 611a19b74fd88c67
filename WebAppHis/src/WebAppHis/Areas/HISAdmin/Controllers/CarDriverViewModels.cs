/*
 * Two plain data-shape classes for car–driver records, one carrying the editable fields of a
 * single record and one carrying a single display row of a listing. The edit shape links a record
 * to a user by a string id and to a car by an int id. The listing shape carries display names
 * instead of these ids, plus a row number.
 */
using System.Text.Json.Serialization;
using Common.Utilities;
using Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Service.Contracts;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using ViewModels.ReportRequiermentsViewModels;
using WebAppHis.Controllers;

namespace WebAppHis.Areas.HISAdmin.Controllers
{
    public class CarDriverCreateOrEdit
    {
        public int Id { get; set; }

        [DisplayName("نام")]
        public string Name { get; set; }

        [DisplayName("پلاک")]
        public string Plaque { get; set; }

        /// <summary>
        /// JsonPropertyName pins the exact key casing, so a naming policy such as camelCase does
        /// not rename UserId or CarId when the model is serialized.
        /// </summary>
        [DisplayName("راننده")]
        [JsonPropertyName("UserId")]
        public string UserId { get; set; }

        [DisplayName("خودرو")]
        [JsonPropertyName("CarId")]
        public int CarId { get; set; }

        [DisplayName("توضیحات")]
        public string Description { get; set; }

        [DisplayName("نوع")]
        public int CarDriverTypeId { get; set; }

        [DisplayName("وضعیت")]
        public bool IsActive { get; set; }
    }

    public class CarDriverViewmodel
    {
        [JsonPropertyName("Id")]
        public int Id { get; set; }

        /// <summary>
        /// Row is serialized under a Persian key rather than "Row", so anything reading this JSON
        /// must use that key.
        /// </summary>
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        [DisplayName("نام")]
        [JsonPropertyName("Name")]
        public string Name { get; set; }

        /// <summary>
        /// PersonName and CarName hold display text in place of the UserId and CarId of the edit
        /// model.
        /// </summary>
        [DisplayName("راننده")]
        [JsonPropertyName("PersonName")]
        public string PersonName { get; set; }

        [DisplayName("خودرو")]
        [JsonPropertyName("CarName")]
        public string CarName { get; set; }

        [DisplayName("پلاک")]
        [JsonPropertyName("Plaque")]
        public string Plaque { get; set; }

        [DisplayName("توضیحات")]
        [JsonPropertyName("Description")]
        public string Description { get; set; }
        [DisplayName("وضعیت")]
        [JsonPropertyName("IsActive")]
        public bool IsActive { get; set; }


    }
}
