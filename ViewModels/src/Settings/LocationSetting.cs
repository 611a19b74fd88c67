/*
 * Per-location settings: location identity, document and provider options, display flags, a print
 * limit, service-list options for admission, reception type, default gender and location codes. It
 * inherits ParentLocationId and ParentLocationName from SessionViewmodel.
 */
using Entities.LocationsEntities;
using System.Text.Json.Serialization;
using System.ComponentModel.DataAnnotations;
using Entities.Person;

namespace ViewModels.Settings
{
    public class LocationSetting : SessionViewmodel
    {
        public int LocationId { get; set; }
        public string LocationName { get; set; }
        public bool IsSepratedDocuments { get; set; }
        /// <summary>
        /// This flag and EnableSaveRelatedAdmissionInfo are both kept out of JSON output.
        /// </summary>
        [JsonIgnore]
        [Display(Name = "فعال کردن کارشناس دوم")]
        public bool EnableSecondProvider { get; set; }

        [JsonIgnore]
        [Display(Name = "نمایش و ذخیره اطلاعات تکمیلی مراجعه حین پذیرش")]
        public bool EnableSaveRelatedAdmissionInfo { get; set; }

        [Display(Name = "غیر فعال کردن پزشک")]
        public bool IsDisableDoctor { get; set; }

        [Display(Name = "رسا کد نوع مرکز درمانی")]
        public string RasaLocationCode { get; set; }

        [Display(Name = "نمایش آدرس هنگام ثبت خدمت بیماران")]
        public bool ShowAddress { get; set; }

        public int MaxPrintCashierFish { get; set; }

        /// <summary>
        /// Nullable, so null means that no option has been chosen. DayToShowServiceList is a plain
        /// int beside it.
        /// </summary>
        public ShowServiceListOnAdmit? ShowServiceListOnAdmit { get; set; }
        public int DayToShowServiceList { get; set; }


        public LocationReceptionType? LocationReceptionType { get; set; }

        public GenderType? DefaultGenderType { get; set; }
        public  BmiLocationCode BmiLocationCode { get; set; }
    }
}
