/*
 * Three shapes of a bank cash record, all deriving from CommonViewmodel. BankCashViewmodel holds
 * one row with a Persian date string, decimal amounts and bank and location names.
 * BankCashCreateViewmodel holds arrays of amounts and branch ids, and a list of further instances
 * of itself. BankCashEditViewmodel holds one branch's scalar amounts with a DateTime. Nothing here
 * checks that the create arrays have equal lengths or match by index.
 */
using Common.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;

namespace ViewModels.VELTEVEX
{
    public class BankCashViewmodel : CommonViewmodel
    {
        [JsonPropertyName("Id")]
        public long Id { get; set; }

        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        [DisplayName("تاریخ گزارش")]
        [JsonPropertyName("ReportDate")]
        public string PersianReportDate { get; set; }

        /// <summary>
        /// The amounts use decimal, which holds values such as 0.1 exactly instead of rounding them
        /// in binary.
        /// </summary>
        [DisplayName("موجودی")]
        [JsonPropertyName("CashAmount")]
        public decimal CashAmount { get; set; }

        [DisplayName("واریزی انتقالی")]
        [JsonPropertyName("TransferAmount")]
        public decimal TransferAmount { get; set; }

        [DisplayName("پرداختی وصول نشده")]
        [JsonPropertyName("UnCommitAmount")]
        public decimal UnCommitAmount { get; set; }

        [DisplayName("نام بانک")]
        [JsonPropertyName("BankBranchName")]
        public string BankBranchName { get; set; }

        [DisplayName("نام مرکز")]
        [JsonPropertyName("LocationName")]
        public string LocationName { get; set; }

        /// <summary>
        /// LocationId shares its display label with LocationName above.
        /// </summary>
        [DisplayName("نام مرکز")]
        [JsonPropertyName("LocationId")]
        public int LocationId { get; set; }
    }

    public class BankCashCreateViewmodel : CommonViewmodel
    {
        /// <summary>
        /// The constructor starts the nested list empty. Each child built through this constructor
        /// gets its own empty list, so nesting grows only as instances are added.
        /// </summary>
        public BankCashCreateViewmodel()
        {
            BankCashCreateViewmodels = new List<BankCashCreateViewmodel>();
        }
        [JsonPropertyName("Id")]
        public long Id { get; set; }

        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        [DisplayName("تاریخ گزارش")]
        [JsonPropertyName("ReportDate")]
        public DateTime ReportDate { get; set; }

        [DisplayName("موجودی")]
        [JsonPropertyName("CashAmount")]

        public decimal[] CashAmount { get; set; }

        [DisplayName("واریزی انتقالی")]
        [JsonPropertyName("TransferAmount")]

        public decimal[] TransferAmount { get; set; }

        [DisplayName("پرداختی وصول نشده")]
        [JsonPropertyName("UnCommitAmount")]

        public decimal[] UnCommitAmount { get; set; }

        [DisplayName("مانده")]
        [JsonPropertyName("Mandeh")]

        public decimal Mandeh { get; set; }


        [DisplayName("نام بانک")]
        [JsonPropertyName("BankBranchId")]
        public int BankBranchId { get; set; }

        /// <summary>
        /// BankBranchIds has no JSON attribute, so its key follows the naming policy. It starts
        /// null, and BankBranchId beside it is independent.
        /// </summary>
        public int[] BankBranchIds { get; set; }

        [DisplayName("نام بانک")]
        [JsonPropertyName("BankBranchName")]
        public string BankBranchName { get; set; }

        [DisplayName("نام مرکز")]
        [JsonPropertyName("LocationId")]
        public int LocationId { get; set; }

        public List<BankCashCreateViewmodel> BankCashCreateViewmodels { get; set;}
    }

    /// <summary>
    /// The edit shape carries one branch's figures as scalars, and its ReportDate is a DateTime
    /// rather than a string.
    /// </summary>
    public class BankCashEditViewmodel : CommonViewmodel
    {
        [JsonPropertyName("Id")]
        public long Id { get; set; }

        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        [DisplayName("تاریخ گزارش")]
        [JsonPropertyName("ReportDate")]
        public DateTime ReportDate { get; set; }

        [DisplayName("موجودی")]
        [JsonPropertyName("CashAmount")]
        
        public decimal CashAmount { get; set; }

        [DisplayName("واریزی انتقالی")]
        [JsonPropertyName("TransferAmount")]
        
        public decimal TransferAmount { get; set; }

        [DisplayName("مانده")]
        [JsonPropertyName("Mandeh")]
        
        public decimal Mandeh { get; set; }

        [DisplayName("پرداختی وصول نشده")]
        [JsonPropertyName("UnCommitAmount")]
        
        public decimal UnCommitAmount { get; set; }


        [DisplayName("نام بانک")]
        [JsonPropertyName("BankBranchId")]
        public int BankBranchId { get; set; }

        [DisplayName("نام بانک")]
        [JsonPropertyName("BankBranchName")]
        public string BankBranchName { get; set; }

        [DisplayName("نام مرکز")]
        [JsonPropertyName("LocationId")]
        public int LocationId { get; set; }
    }
}
