/*
 * Flat row of pay slip data for one person and one factor: personal details, an issue year-month,
 * a factor title with its amount and remainder, a category number, a field and an image.
 * FishSalaryRahkaranView groups lists of these rows into Salary, Karkard, Kosoor and Vam.
 */
using System;
using System.Threading.Tasks;

namespace Entities.Salary
{
    public class FishSalaryRahkaran
    {
        #region Key
        public long Id { get; set; }
        #endregion

        #region Task FirstName
        public string FirstName { get; set; }
        #endregion

        #region Task LastName
        public string LastName { get; set; }
        #endregion

        #region Task BirthDate
        /// <summary>
        /// BirthDate is a DateTime, while PersianBirthDate is a separate string that nothing here
        /// derives from it.
        /// </summary>
        public DateTime BirthDate { get; set; }
        #endregion

        #region Task PersianBirthDate
        public string PersianBirthDate { get; set; }
        #endregion

        #region Task IssueYearMonth
        /// <summary>
        /// The period is held both as the int IssueYearMonth and as the string YearMonth; nothing
        /// here keeps the two in step.
        /// </summary>
        public int IssueYearMonth { get; set; }
        #endregion

        #region Task FactorTitle
        public string FactorTitle { get; set; }
        #endregion

        #region Task Amount
        /// <summary>
        /// Decimal here, whereas RahkaranFishDetails.Amount is an int and
        /// FishSalaryRahkaranView.Amount is a string.
        /// </summary>
        public decimal Amount { get; set; }
        #endregion

        #region Task CatType
        public int  CatType { get; set; }
        #endregion

        #region Task Remainder
        public decimal Remainder { get; set; }
        #endregion

        #region Task Field
        public string Field { get; set; }
        #endregion

        #region Task Code
        public string Code{ get; set; }
        #endregion

        #region Task NationalID
        public string NationalID { get; set; }
        #endregion

        #region Task Image
        public byte[] Image { get; set; }
        #endregion

        #region Task YearMonth
        public string YearMonth { get; set; }
        #endregion
    }
}
