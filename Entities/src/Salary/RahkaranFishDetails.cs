/*
 * One pay slip line with a factor title, field, and int Amount and Remainder. As ints, these
 * cannot hold fractions that the decimals of FishSalaryRahkaran can.
 */
using System.Threading.Tasks;

namespace Entities.Salary
{
    public class RahkaranFishDetails
    {
        #region Task FactorTitle
        public string FactorTitle { get; set; }
        #endregion

        #region Task Amount
        public int Amount { get; set; }
        #endregion

        #region Task Field
        public string Field { get; set; }
        #endregion

        #region Task Remainder
        public int Remainder { get; set; }
        #endregion


    }
    }
