/*
 * Three admin models for the service catalogue. MasterServiceViewmodel is a general service with
 * codes for external systems and sections for paraclinic and medicine items.
 * MasterServiceMedicineViewmodel repeats the common service fields and adds drug identifiers and a
 * drug form, and MasterServiceGroupCategoryViewmodel describes a service group. In the two service
 * models, category ids stay out of JSON while their names are exported, and most keys are Persian
 * labels.
 */
using Entities.HIS;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;

namespace ViewModels.HIS.HisAdmin
{
    public class MasterServiceViewmodel : CommonViewmodel
    {
        /// <summary>
        /// Id and MasterServiceId share one display label but serialize under separate keys, so
        /// both travel in JSON.
        /// </summary>
        [Display(Name = "شناسه")]
        [JsonPropertyName("Id")]
        public long Id { get; set; }
        [Display(Name = "شناسه")]
        [JsonPropertyName("MasterServiceId")]
        public long MasterServiceId { get; set; }
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }
        [Display(Name = "کد ملی")]
        [JsonPropertyName("کد ملی")]
        public string NationalCode { get; set; }
        [Display(Name = "کد")]
        [JsonPropertyName("کد")]
        public string UserCode { get; set; }
        /// <summary>
        /// Required rejects null, empty and whitespace-only names, since AllowEmptyStrings defaults
        /// to false.
        /// </summary>
        [Display(Name = "نام")]
        [JsonPropertyName("نام")]
        [Required(ErrorMessage = "لطفا یک نام انتخاب نمایید")]
        public string ServiceName { get; set; }
        [Display(Name = "کد رسا")]
        [JsonPropertyName("کد رسا")]
        public string RasaServiceCode { get; set; }
        [Display(Name = "کد بانک ملی")]
        [JsonPropertyName("کد بانک ملی")]
        public string BmiServiceCode { get; set; }
        [Display(Name = "نام نمایشی")]
        [JsonPropertyName("نام نمایشی")]
        public string DisplayServiceName { get; set; }
        [Display(Name = "وضعیت گلوبال")]
        [JsonPropertyName("وضعیت گلوبال")]
        public bool IsGlobal { get; set; }
        /// <summary>
        /// Hidden from JSON, so clients see the group only through GroupCategory.
        /// </summary>
        [Display(Name = "گروه خدمت")]
        [JsonIgnore]
        public int GroupCategoryID { get; set; }
        [Display(Name = "گروه خدمت")]
        [JsonPropertyName("گروه")]
        public string GroupCategory { get; set; }
        /// <summary>
        /// Same split as the group: the id stays out of JSON and SubCategory carries the name.
        /// </summary>
        [Display(Name = "دسته بندی")]
        [JsonIgnore]
        public int SubCategoryID { get; set; }
        [Display(Name = "دسته بندی")]
        [JsonPropertyName("دسته")]
        public string SubCategory { get; set; }
        [Display(Name = "فعال / غیرفعال")]
        [JsonPropertyName("IsActive")]
        public bool IsActive { get; set; }

        #region KPA


        public double KP { get; set; }
        public double KT { get; set; }
        public double KA { get; set; }

        #endregion

        #region paraclinic services
        /// <summary>
        /// Serialized as "LoincCode" whatever the service kind; left unset, it is written as null.
        /// </summary>
        [Display(Name = "کد لوئینک")]
        [JsonPropertyName("LoincCode")]
        public string LoincCode { get; set; }
        #endregion paraclinic services

        #region medicine-material
        /// <summary>
        /// These medicine-material fields repeat in MasterServiceMedicineViewmodel with the same
        /// JSON keys, though the PersianName display label differs between the two types.
        /// </summary>
        [Display(Name = "کد وزارت بهداشت")]
        [JsonPropertyName("BehdashtCode")]
        public string BehdashtCode { get; set; }
        [Display(Name = "شکل دارو")]
        [JsonPropertyName("PersianName")]
        public string PersianName { get; set; }
        [Display(Name = "نام لاتین")]
        [JsonPropertyName("LatinName")]
        public string LatinName { get; set; }
        [Display(Name = "نام اختصاری")]
        [JsonPropertyName("AbstractName")]
        public string AbstractName { get; set; }
        #endregion

    }

    /// <summary>
    /// Not derived from MasterServiceViewmodel. The shared fields are declared again with the same
    /// JSON keys, so both types produce matching keys for the common columns. The group and
    /// subcategory id properties, however, end in "Id" here and "ID" there.
    /// </summary>
    public class MasterServiceMedicineViewmodel : CommonViewmodel
    {
        [Display(Name = "شناسه")]
        [JsonPropertyName("Id")]
        public long Id { get; set; }
        [Display(Name = "شناسه")]
        [JsonPropertyName("MasterServiceId")]
        public long MasterServiceId { get; set; }
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }
        [Display(Name = "کد ملی")]
        [JsonPropertyName("کد ملی")]
        public string NationalCode { get; set; }
        [Display(Name = "کد")]
        [JsonPropertyName("کد")]
        public string UserCode { get; set; }
        /// <summary>
        /// Same Required rule as in MasterServiceViewmodel: a blank name fails validation.
        /// </summary>
        [Display(Name = "نام")]
        [JsonPropertyName("نام")]
        [Required(ErrorMessage = "لطفا یک نام انتخاب نمایید")]
        public string ServiceName { get; set; }
        [Display(Name = "کد رسا")]
        [JsonPropertyName("کد رسا")]
        public string RasaServiceCode { get; set; }
        [Display(Name = "کد بانک ملی")]
        [JsonPropertyName("کد بانک ملی")]
        public string BmiServiceCode { get; set; }
        [Display(Name = "نام نمایشی")]
        [JsonPropertyName("نام نمایشی")]
        public string DisplayServiceName { get; set; }
        [Display(Name = "وضعیت گلوبال")]
        [JsonPropertyName("وضعیت گلوبال")]
        public bool IsGlobal { get; set; }
        [Display(Name = "گروه خدمت")]
        [JsonIgnore]
        public int GroupCategoryId { get; set; }
        [Display(Name = "گروه خدمت")]
        [JsonPropertyName("گروه")]
        public string GroupCategory { get; set; }
        [Display(Name = "دسته بندی")]
        [JsonIgnore]
        public int SubCategoryId { get; set; }
        [Display(Name = "دسته بندی")]
        [JsonPropertyName("دسته")]
        public string SubCategory { get; set; }
        [Display(Name = "فعال / غیرفعال")]
        [JsonPropertyName("IsActive")]
        public bool IsActive { get; set; }
        #region medicine-material
        [Display(Name = "کد وزارت بهداشت")]
        [JsonPropertyName("BehdashtCode")]
        public string BehdashtCode { get; set; }
        [Display(Name = "شکل کالا")]
        [JsonPropertyName("PersianName")]
        public string PersianName { get; set; }
        [Display(Name = "نام لاتین")]
        [JsonPropertyName("LatinName")]
        public string LatinName { get; set; }
        [Display(Name = "نام اختصاری")]
        [JsonPropertyName("AbstractName")]
        public string AbstractName { get; set; }

        /// <summary>
        /// GenericCode, TitakCode and IranCode exist only on this type and are exported under their
        /// property names.
        /// </summary>
        [Display(Name = "GenericCode")]
        [JsonPropertyName("GenericCode")]
        public string GenericCode { get; set; }
        [Display(Name = "TitakCode")]
        [JsonPropertyName("TitakCode")]
        public string TitakCode { get; set; }
        [Display(Name = "IranCode")]
        [JsonPropertyName("IranCode")]
        public string IranCode { get; set; }
        /// <summary>
        /// DrugFormName and DrugForm both serialize under separate keys, so the name and the value
        /// travel side by side.
        /// </summary>
        [Display(Name = "اشکال دارویی")]
        [JsonPropertyName("DrugFormName")]
        public string DrugFormName { get; set; }
        [Display(Name = "اشکال دارویی")]
        [JsonPropertyName("DrugForm")]
        public Entities.Drugstores.DrugForm DrugForm { get; set; }
        #endregion medicine-material
    }

    /// <summary>
    /// A group row: GroupCategoryId is exported as "Id", and IsDrugGroup flags a drug or supplies
    /// group.
    /// </summary>
    public class MasterServiceGroupCategoryViewmodel : CommonViewmodel
    {
        [Display(Name = "شناسه گروه")]
        [JsonPropertyName("Id")]
        public int GroupCategoryId { get; set; }
        [Display(Name = "گروه دارو / لوازم")]
        [JsonPropertyName("IsDrugGroup")]
        public bool IsDrugGroup { get; set; }
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }
        [Display(Name = "فعال / غیرفعال")]
        [JsonPropertyName("IsActive")]
        public bool IsActive { get; set; }
        [Display(Name = "گروه خدمت")]
        [JsonPropertyName("گروه خدمت")]
        public string GroupCategoryName { get; set; }
        /// <summary>
        /// ServiceType is a string, unlike the int InsuranceCode on InsurersViewModel, so its value
        /// is kept as given, leading zeros included.
        /// </summary>
        [Display(Name = "کد انواع خدمات در سپاس")]
        [JsonPropertyName("کد سپاس")]
        public string ServiceType { get; set; }
    }
}
