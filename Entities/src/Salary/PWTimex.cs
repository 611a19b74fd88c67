/*
 * Record of one EmpNo with a CastDate and int Date__ and Time__ values. PWTimexView carries the
 * same data as Date_ and Time_ plus string forms.
 */
using System;
using System.Threading.Tasks;

namespace Entities.Salary
{
    public class PWTimex
    {
        #region Key
        public long Id { get; set; }
        #endregion

        #region Task CastDate
        public DateTime CastDate { get; set; }
        #endregion

        #region Task Date_
        public int Date__ { get; set; }
        #endregion

        #region Task Time_
        public int Time__ { get; set; }
        #endregion

        #region Task EmpNo
        public int EmpNo { get; set; }
        #endregion
    }
}
