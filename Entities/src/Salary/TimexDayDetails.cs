/*
 * Details for one day: the day as an int Date_, the same date as MiladyDate and PersianDate
 * strings, a day name, an int DayType and two int times. Unlike PWTimexView, Time1 and Time2 are
 * ints here, not strings.
 */
namespace Entities.Salary
{
    public class TimexDayDetails
    {
        #region Property
        public int Date_ { get; set; }
        #endregion

        #region Property
        public string MiladyDate { get; set; }
        #endregion   

        #region Property
        public string PersianDate { get; set; }
        #endregion

        #region Property
        public string DayString { get; set; }
        #endregion

        #region Property
        public int DayType { get; set; }
        #endregion

        #region Property
        public int Time1 { get; set; }
        #endregion

        #region Property
        public int Time2 { get; set; }
        #endregion
    }
}
