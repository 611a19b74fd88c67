/*
 * Flat row of employee personal data: names, an int EmployeeID, birth and marriage dates, code,
 * national ID, gender as an int and mobile number. Unlike FishSalaryRahkaran, it carries no pay
 * amounts or factors.
 */
using System;
using System.Threading.Tasks;

namespace Entities.Salary
{
    public class FishSalaryRahkaranTest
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
        #region Task EmployeeID
        public int EmployeeID { get; set; }
        #endregion
        #region Task BirthDate
        public DateTime BirthDate { get; set; }
        #endregion
        #region Task MarriageDate
        /// <summary>
        /// Nullable, so null when no marriage date is recorded, while BirthDate always holds a
        /// value.
        /// </summary>
        public DateTime? MarriageDate { get; set; }
        #endregion
        #region Task Code
        public string Code { get; set; }
        #endregion
        #region Task NationalID
        public string NationalID { get; set; }
        #endregion
        #region Task Gender
        public int Gender { get; set; }
        #endregion
        #region Task Mobile
        public string Mobile { get; set; }
        #endregion
    }
}
