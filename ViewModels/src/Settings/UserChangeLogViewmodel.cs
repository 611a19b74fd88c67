/*
 * One audit-log entry for display: the change, the user who made it and when, the affected table
 * by internal and Persian name, the old and new values as text, and the user's full name, with a
 * row number for grids.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.Settings
{
    public class UserChangeLogViewmodel
    {
        [JsonPropertyName("Id")]
        public long Id { get; set; }
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        /// <summary>
        /// CommitValue is limited to 50 characters during validation.
        /// </summary>
        [MaxLength(50)]
        [Display(Name = "تغییرات")]
        [JsonPropertyName("CommitValue")]
        public string CommitValue { get; set; }

        [Display(Name = "نام کاربری")]
        [JsonPropertyName("UserName")]
        public string UserName { get; set; }

        /// <summary>
        /// UserId and UserName share one display label.
        /// </summary>
        [Display(Name = "نام کاربری")]
        [JsonPropertyName("UserId")]
        public string UserId { get; set; }

        [Display(Name = "تاریخ ")]
        [JsonPropertyName("PersianInsertDate")]
        public string PersianInsertDate { get; set; }

        [Display(Name = "TableName")]
        [JsonPropertyName("TableName")]
        public string TableName { get; set; }

        [Display(Name = "PersianTableName")]
        [JsonPropertyName("PersianTableName")]
        public string PersianTableName { get; set; }

        [Display(Name = "OldValues")]
        [JsonPropertyName("OldValues")]
        public string OldValues { get; set; }

        [Display(Name = "NewValues")]
        [JsonPropertyName("NewValues")]
        public string NewValues { get; set; }

        [Display(Name = "UserFullName")]
        [JsonPropertyName("UserFullName")]
        public string UserFullName { get; set; }

        /// <summary>
        /// QueryResult and IdKey carry no attributes, so they serialize under their own names and
        /// have no display label.
        /// </summary>
        public string QueryResult { get; set; }

        public string IdKey { get; set; }
    }
}
