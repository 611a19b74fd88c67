/*
 * Holds one deposit entry for a location: type, amount, a debit/credit figure, date and
 * description, with Persian JSON keys for grid output. The date travels to clients as the required
 * PersianDepositDate string, while DepositDate stays out of JSON.
 */
using static DateCoordinatorForReport;
using Entities.VELTEVEXDashboard;
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.ReportRequiermentsViewModels
{
    public class DepositViewmodel
    {
        public DepositViewmodel()
        {
        }

        /// <summary>
        /// Presets the location so a new entry is tied to it. The parameterless constructor serves
        /// model binding.
        /// </summary>
        public DepositViewmodel(int locationid)
        {
            LocationID = locationid;
        }


        [JsonPropertyName("Id")]
        public int DepositID { get; set; }

        [Display(Name = "نوع")]
        [JsonPropertyName("نوع")]
        public DepositType DepositTypes { get; set; }

        /// <summary>
        /// The range starts at 1, so an amount of zero or below fails validation.
        /// </summary>
        [Display(Name = "مبلغ")]
        [JsonPropertyName("مبلغ")]
        [Required(ErrorMessage = "مبلغ را بررسی بفرمایید")]
        [Range(1, double.MaxValue)]
        public double Amounts { get; set; }

        [Display(Name = "بدهکار/بستانکار")]
        [JsonPropertyName("بدهکار/بستانکار")]

        public double Amountsx { get; set; }

        /// <summary>
        /// Kept out of JSON; clients see the string form below.
        /// </summary>
        [JsonIgnore]
        public DateTime DepositDate { get; set; }

        [Display(Name = "تاریخ واریز")]
        [JsonPropertyName("تاریخ واریز")]
        [Required(ErrorMessage = "لطفا تاریخ را به صورت صحیح وارد نمایید")]

        public string PersianDepositDate { get; set; }
        [JsonIgnore]

        public int LocationID { get; set; }
        [Display(Name = "مرکز")]
        [JsonPropertyName("مرکز")]

        public string LocationName { get; set; }
        [Display(Name = "توضیحات")]
        [JsonPropertyName("توضیحات")]


        public string Description { get; set; }

        [JsonPropertyName("ردیف")]
        public int Row { get; set; }
    }
}
