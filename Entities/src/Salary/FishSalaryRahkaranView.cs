/*
 * View model for a pay slip page. It holds a required year and Persian month, summary fields, and
 * lists of FishSalaryRahkaran rows split into Salary, Karkard, Kosoor and Vam, with
 * RahkaranFishDetails as display lines. The using static import lets PersianMonthEnum be named
 * without its DateCoordinatorForReport prefix.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using static DateCoordinatorForReport;

namespace Entities.Salary
{
    public class FishSalaryRahkaranView
    {

        #region year
        /// <summary>
        /// The {0} in each ErrorMessage is filled with the Display name, so a missing year reports
        /// the year label.
        /// </summary>
        [Display(Name = "سال")]
        [Required(ErrorMessage = "{0} را وارد نمایید")]
        public int year { get; set; }

        #endregion
        #region month
        [Display(Name = "ماه")]
        [Required(ErrorMessage = "{0} را انتخاب نمایید")]
        public PersianMonthEnum month { get; set; }

        #endregion
        #region FirstName
        public string FirstName { get; set; }
        #endregion
        #region LastName
        public string LastName { get; set; }
        #endregion
        #region FactorTitle
        public string FactorTitle { get; set; }
        #endregion
        #region Amount
        /// <summary>
        /// A string here, while FishSalaryRahkaran.Amount is decimal, so moving values between them
        /// needs formatting or parsing.
        /// </summary>
        public string Amount { get; set; }
        #endregion
        #region Field
        public string Field { get; set; }
        #endregion
        #region Remainder
        /// <summary>
        /// An int, while FishSalaryRahkaran.Remainder is decimal, so fractions do not fit here.
        /// </summary>
        public int Remainder { get; set; }
        #endregion
        #region IssueYearMonth
        public string IssueYearMonth { get; set; }
        #endregion
        #region FishSalaryRahkaran
        public List<FishSalaryRahkaran> Salary { get; set; }
        #endregion
        #region DetailsOFKarkard
        public List<FishSalaryRahkaran> Karkard { get; set; }
        #endregion
        #region DetailsOFKosoor
        public List<FishSalaryRahkaran> Kosoor { get; set; }
        #endregion
        #region DetailsOFVam
        public List<FishSalaryRahkaran> Vam { get; set; }
        #endregion
        #region RahkaraniFishDetails
        public List<RahkaranFishDetails> RahkaranFishDetails { get; set; }

        #endregion
    }
}
