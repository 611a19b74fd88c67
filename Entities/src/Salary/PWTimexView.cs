/*
 * Display form of PWTimex, with the same key, CastDate, EmpNo, and int Date_ and Time_. It adds
 * the strings PDate, Time1 and Time2 for showing a date and two times. The empty constructor
 * leaves every string null until code sets it.
 */
using System;

namespace Entities.Salary
{
    public class PWTimexView
    {
        #region Constructor
        public PWTimexView()
        {

        }
        #endregion

        #region PrimitiveKey
        public long Id { get; set; }
        #endregion

        #region CastDate
        public DateTime CastDate { get; set; }
        #endregion

        #region Date
        public int Date_ { get; set; }
        #endregion

        #region Time
        public int Time_ { get; set; }
        #endregion

        #region PDate
        public string PDate { get; set; }
        #endregion

        #region Time1
        public string Time1 { get; set; }
        #endregion

        #region Time2
        public string Time2 { get; set; }
        #endregion

        #region EmpNo
        public int EmpNo { get; set; }
        #endregion
    }
}
