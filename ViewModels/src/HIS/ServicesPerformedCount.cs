/*
 * Describes one performed service on an admission, with drug naming, dosage and order fields next
 * to the IsDrug flag. It has no JSON attributes, so serializers write every property under its C#
 * name, and the Display names act as labels only.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.HIS
{
    public class ServicesPerformedCount
    {
        public long AdmissionId { get; set; }
        public long ServiceEventId { get; set; }
        public long MasterServiceId { get; set; }

        [Display(Name = "نام خدمت")]
        public string ServiceName { get; set; }

        [Display(Name = "نام تجاری")]
        public string DisplayServiceName { get; set; }

        [Display(Name = "شکل دارو")]
        public string PersianName { get; set; }

        [Display(Name = "نام نمایشی")]
        public string FullServiceName { get; set; }

        [Display(Name = "شناسه ملی")]
        public string NationalCode { get; set; }

        [Display(Name = "تعداد")]
        public decimal Qty { get; set; }

        /// <summary>
        /// The dosage id and the dosage name share one Display label, pairing a nullable key with
        /// its text.
        /// </summary>
        [Display(Name = "مقدار مصرف")]
        public int? DrugDosageTypeId { get; set; }

        [Display(Name = "مقدار مصرف")]
        public string DrugDosageTypeName { get; set; }

        [Display(Name = "دستور")]
        public string DrugOrder { get; set; }

        [Display(Name = "شرح حال")]
        public string InitialBiography { get; set; }

        public bool IsDrug { get; set; }

        /// <summary>
        /// ServiceInsertDate is a DateTime, while PersianServiceDate and the from and to dates are
        /// strings already formatted for display.
        /// </summary>
        public DateTime ServiceInsertDate { get; set; }
        public string PerformedType { get; set; }

        [Display(Name = "تاریخ انجام")]
        public string PersianServiceDate { get; set; }
        public string PersianFromDate { get; set; }
        public string PersianToDate { get; set; }
    }
}
