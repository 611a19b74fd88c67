/*
 * Two bank-branch shapes, both deriving from CommonViewmodel. BankBranchViewmodel carries the bank
 * and location as names, plus the location id. BankBranchCEViewmodel replaces the names with the
 * integer BankId and LocationId.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;

namespace ViewModels.VELTEVEX
{
    public class BankBranchViewmodel : CommonViewmodel
    {
        [JsonPropertyName("Id")]
        public int Id { get; set; }

        /// <summary>
        /// The row number is serialized under a Persian key.
        /// </summary>
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        [DisplayName("نام شعبه")]
        [JsonPropertyName("BranchName")]
        public string BranchName { get; set; }

        [DisplayName("شماره حساب")]
        [JsonPropertyName("AccountNo")]
        public string AccountNo { get; set; }

        [DisplayName("نام بانک")]
        [JsonPropertyName("BankName")]
        public string BankName { get; set; }

        [DisplayName("نام مرکز")]
        [JsonPropertyName("LocationName")]
        public string LocationName { get; set; }

        [DisplayName("شناسه مرکز")]
        [JsonPropertyName("LocationId")]
        public int LocationId { get; set; }
    }

    public class BankBranchCEViewmodel : CommonViewmodel
    {
        [JsonPropertyName("Id")]
        public int Id { get; set; }

        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        [DisplayName("نام شعبه")]
        [JsonPropertyName("BranchName")]
        public string BranchName { get; set; }

        [DisplayName("شماره حساب")]
        [JsonPropertyName("AccountNo")]
        public string AccountNo { get; set; }

        /// <summary>
        /// BankId shares its display label with BankName in the other class, even though it holds
        /// an id rather than a name.
        /// </summary>
        [DisplayName("نام بانک")]
        [JsonPropertyName("BankId")]
        public int BankId { get; set; }

        /// <summary>
        /// LocationId likewise carries the label that BankBranchViewmodel uses for LocationName.
        /// </summary>
        [DisplayName("نام مرکز")]
        [JsonPropertyName("LocationId")]
        public int LocationId { get; set; }
    }
}
